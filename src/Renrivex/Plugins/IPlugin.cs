/*
 * Contract for a named plugin receiving JSON payloads through separate data and error callbacks.
 */
using UnityEngine;
using NiceJson;

namespace Renrivex.Plugins
{
    public interface IPlugin
    {

        string Name { get; }
        void OnData(JsonObject data);
        void OnError(JsonObject data);
    }

}
