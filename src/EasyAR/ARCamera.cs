/*
 * Listens on the ARManager message channel for DeCard and ReturnToScan and drives the EasyAR
 * camera device in response. Awake binds the events and Start registers the device with
 * Gobal.ARManager. ReturnToScan, which SimpleImageTarget.CloseVRModel sends, restarts capture.
 */
using UnityEngine;

namespace EasyAR
{
    public class ARCamera : MessageBase
    {
        protected override ManagerType thisManagerType { get { return ManagerType.ARManager; } }

        public Transform arCamera;
        public Transform modelCamera;
        public CameraDeviceBaseBehaviour cameraDevice;

        private Camera arCameraC;

        private Camera modelCameraC;

        private float distance;

        private void Awake()
        {
            Bind(new int[] { AREvent.DeCard, AREvent.ReturnToScan });
        }

        public override void Execute(int eventCode, object[] paras)
        {
            if (eventCode == AREvent.DeCard)
            {
                // paras[0] is the model Transform that SimpleImageTarget.Decard sends.
                ProcessDeCard((Transform)paras[0]);
            }
            if (eventCode == AREvent.ReturnToScan)
            {
                CameraDeviceRestart();
            }
        }


        void Start()
        {

            Gobal.ARManager.SetCurrentCameraDevice(cameraDevice);

        }

        void ProcessDeCard(Transform tr)
        {
        }

        void Update()
        {
            
        }

        public void CameraDeviceRestart()
        {
            // Stopping and then starting restarts capture whether or not it was running.
            cameraDevice.StopCapture();
            cameraDevice.StartCapture();
        }

        public void StopCapture()
        {
            cameraDevice.StopCapture();
        }

        public void StartCapture()
        {
            cameraDevice.StartCapture();
        }
    }
}
