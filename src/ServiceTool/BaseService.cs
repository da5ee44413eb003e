/*
 * Base for service components that records the lifecycle state set by the last Start, Pause,
 * Resume or Close call. Destroying the object calls the virtual CloseService, so a subclass's
 * close logic also runs on destruction.
 */
using UnityEngine;

namespace ServiceTool {
    public class BaseService : MonoBehaviour {
        protected ServiceStatus currentServiceStatus;

        public virtual void StartService() {
            currentServiceStatus = ServiceStatus.RUNNING;
        }
        public virtual void PauseService() {
            currentServiceStatus = ServiceStatus.PAUSE;
        }
        public virtual void ResumeService() {
            currentServiceStatus = ServiceStatus.RESUME;
        }
        public virtual void CloseService() {
            currentServiceStatus = ServiceStatus.CLOSE;
        }
        protected void OnDestroy() {
            CloseService();
        }

    }
}
