// Stand-in for the Unity engine: what a coroutine may wait on besides time (WWW, AsyncOperation).
namespace UnityEngine
{
    internal interface IYieldWait { bool keepWaiting { get; } }
}
