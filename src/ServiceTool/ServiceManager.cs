/*
 * Keeps at most one running service per ServiceType, each on its own child object under a
 * persistent root. The root is created once, when the singleton is built, and DontDestroyOnLoad
 * keeps it and its services across scene loads. StartService finds the component class by name
 * through reflection, starts it and records it. StopService drops the entry and destroys the
 * object, which lets BaseService.OnDestroy close the service.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ServiceTool {
    public class ServiceManager {

        private GameObject serviceManager;
        private Dictionary<ServiceType, BaseService> dicAllStartService = new Dictionary<ServiceType, BaseService>();

        private static readonly ServiceManager _instance = new ServiceManager();
        private ServiceManager() {
            serviceManager = new GameObject("ServiceManager");
            GameObject.DontDestroyOnLoad(serviceManager);
        }
        public static ServiceManager instance {
            get {
                return _instance;
            }
        }

        public BaseService StartService(ServiceType serviceType) {
            // A repeated start returns the running instance without calling StartService again.
            if (dicAllStartService.ContainsKey(serviceType)) {
                Debug.Log("Service重复启动：" + serviceType.ToString());
                return dicAllStartService[serviceType];
            }
            // The class must be named exactly like the enum member inside the ServiceTool
            // namespace. Type.GetType with a name that has no assembly part searches only the
            // calling assembly and the core library.
            System.Type scriptType = System.Type.GetType("ServiceTool." + serviceType.ToString());
            GameObject servicGO = new GameObject(serviceType.ToString());
            servicGO.AddComponent(scriptType);
            servicGO.transform.SetParent(serviceManager.transform);
            // This works only if the added class derives from BaseService.
            BaseService baseService = servicGO.GetComponent<BaseService>();
            baseService.StartService();
            dicAllStartService.Add(serviceType, baseService);
            return baseService;
        }
        public BaseService GetService(ServiceType serviceType) {
            return dicAllStartService.TryGet(serviceType);
        }
        public void StopService(ServiceType serviceType) {
            BaseService baseService = dicAllStartService.TryGet(serviceType);
            if (baseService == null) {
                return;
            }
            dicAllStartService.Remove(serviceType);
            // OnDestroy closes the service.
            GameObject.Destroy(baseService.gameObject);
        }
        public void StopAllService() {
            // The keys are copied first because StopService removes entries, and changing a
            // Dictionary while enumerating it throws.
            foreach (ServiceType serviceType in new List<ServiceType>(dicAllStartService.Keys)) {
                StopService(serviceType);
            }
        }


    }
}
