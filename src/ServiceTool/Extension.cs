/*
 * Casts a service to a subclass; an incompatible T throws InvalidCastException.
 */
using UnityEngine;

namespace ServiceTool {
    public static class Extension {
        public static T ToService<T>(this BaseService baseService) where T:BaseService {
            return (T)baseService;
        }
    }
}
