// Stand-in for the EasyAR plug-in (camera and image tracking, a device): targets bind to the image
// tracker; the host says when the camera sees or loses a card, and the tracker raises TargetFound or
// TargetLost on the target bound to that image.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EasyAR
{
    public enum StorageType { App, Assets, Absolute }

    public class ImageTarget
    {
        static int nextId;
        public int Id { get; } = ++nextId;
    }

    public class TargetAbstractBehaviour : MonoBehaviour
    {
        public event Action<TargetAbstractBehaviour> TargetFound;
        public event Action<TargetAbstractBehaviour> TargetLost;
        internal void RaiseFound() => TargetFound?.Invoke(this);
        internal void RaiseLost() => TargetLost?.Invoke(this);
        protected virtual void Awake() { }
        protected virtual void Start() { }
    }

    public class ImageTargetBaseBehaviour : TargetAbstractBehaviour
    {
        public string Path;
        public string Name;
        public StorageType Storage;
        protected ImageTarget mImageTarget = new ImageTarget();
        ImageTrackerBaseBehaviour tracker;
        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetLoad;
        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetUnload;

        public bool Bind(ImageTrackerBaseBehaviour tracker)
        {
            this.tracker = tracker;
            tracker.targets.Add(this);
            Debug.Log("[easyar] target " + Path + " bound to the tracker, id " + mImageTarget.Id);
            TargetLoad?.Invoke(this, tracker, true);
            return true;
        }

        void OnDestroy()
        {
            if (tracker == null) return;
            tracker.targets.Remove(this);
            TargetUnload?.Invoke(this, tracker, true);
        }
    }

    public class ImageTargetBehaviour : ImageTargetBaseBehaviour { }

    public class ImageTrackerBaseBehaviour : MonoBehaviour
    {
        internal readonly List<ImageTargetBaseBehaviour> targets = new List<ImageTargetBaseBehaviour>();

        ImageTargetBaseBehaviour Target(string imageName) =>
            targets.FirstOrDefault(t => t != null && (t.Path == imageName || t.Path.EndsWith("/" + imageName)));

        /// <summary>The camera sees the card with that image name.</summary>
        public bool Found(string imageName)
        {
            ImageTargetBaseBehaviour t = Target(imageName);
            t?.RaiseFound();
            return t != null;
        }

        /// <summary>The camera loses the card with that image name.</summary>
        public bool Lost(string imageName)
        {
            ImageTargetBaseBehaviour t = Target(imageName);
            t?.RaiseLost();
            return t != null;
        }
    }

    public class ImageTrackerBehaviour : ImageTrackerBaseBehaviour { }

    public class CameraDeviceBaseBehaviour : MonoBehaviour
    {
        public bool capturing { get; private set; }
        public void StartCapture() { capturing = true; Debug.Log("[easyar] camera starts capturing"); }
        public void StopCapture() { capturing = false; Debug.Log("[easyar] camera stops capturing"); }
    }

    public class CameraDeviceBehaviour : CameraDeviceBaseBehaviour { }

    public class ARBuilder : MonoBehaviour
    {
        public static ARBuilder Instance { get; private set; }
        public List<ImageTrackerBaseBehaviour> ImageTrackerBehaviours = new List<ImageTrackerBaseBehaviour>();
        void Awake() => Instance = this;
    }
}
