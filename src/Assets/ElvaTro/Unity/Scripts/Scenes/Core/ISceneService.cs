/*
 * Defines a contract for loading and unloading scenes by name as cancellable UniTask operations,
 * looking up scenes by tags, reporting each load and unload stage through events, and accepting
 * extra async tasks tied to loads. SceneServiceImplement fulfils the contract by forwarding every
 * member to the service a subclass returns from _sceneServiceImplementation, so all state and
 * behavior live in that inner service. The property is read again on each call.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace ElvaTro.SceneManagement
{
    public interface ISceneService
    {
        bool InitializeMainSceneOnLoad { get; }
        string[] GetScenes(params string[] tags);
        /// <summary>
        /// By default the scene loads additively and is activated. Callers holding ISceneService
        /// get these defaults, while callers holding SceneServiceImplement get the copies declared
        /// there, so the two sets must stay equal.
        /// </summary>
        UniTask LoadSceneAsync(string sceneName,System.Threading.CancellationToken cancellationToken,LoadSceneMode loadSceneMode = LoadSceneMode.Additive,bool activateOnLoad = true);
        UniTask UnloadSceneAsync(string sceneName, System.Threading.CancellationToken cancellationToken);
        event Action<string> OnLoadScene;
        event Action<string,float> OnSceneLoadProgress;
        event Action<string> OnSceneLoaded;
        event Action<string> OnUnloadScene;
        event Action<string> OnSceneUnloaded;
        void RegisterLoadTaskAsync(Func<UniTask> task);
        void UnRegisterLoadTaskAsync(Func<UniTask> task);
    }
    
    public abstract class SceneServiceImplement : ISceneService
    {
        /// <summary>
        /// Read by each forwarded member with no caching or null check, so whatever a subclass
        /// returns here receives every call and event subscription.
        /// </summary>
        protected abstract ISceneService _sceneServiceImplementation { get; }

        public bool InitializeMainSceneOnLoad => _sceneServiceImplementation.InitializeMainSceneOnLoad;
        public string[] GetScenes(params string[] tags)
        {
            return _sceneServiceImplementation.GetScenes(tags);
        }

        public UniTask LoadSceneAsync(string sceneName, System.Threading.CancellationToken cancellationToken, LoadSceneMode loadSceneMode = LoadSceneMode.Additive, bool activateOnLoad = true)
        {
            return _sceneServiceImplementation.LoadSceneAsync(sceneName, cancellationToken, loadSceneMode, activateOnLoad);
        }

        public UniTask UnloadSceneAsync(string sceneName, System.Threading.CancellationToken cancellationToken)
        {
            return _sceneServiceImplementation.UnloadSceneAsync(sceneName, cancellationToken);
        }

        /// <summary>
        /// Handlers are stored on the inner service, not on this object. Removing a handler only
        /// takes effect if the property still returns the instance it was added to.
        /// </summary>
        public event Action<string> OnLoadScene
        {
            add => _sceneServiceImplementation.OnLoadScene += value;
            remove => _sceneServiceImplementation.OnLoadScene -= value;
        }
        public event Action<string, float> OnSceneLoadProgress
        {
            add => _sceneServiceImplementation.OnSceneLoadProgress += value;
            remove => _sceneServiceImplementation.OnSceneLoadProgress -= value;
        }
        public event Action<string> OnSceneLoaded
        {
            add => _sceneServiceImplementation.OnSceneLoaded += value;
            remove => _sceneServiceImplementation.OnSceneLoaded -= value;
        }

        /// <summary>
        /// Passed through unchanged; when registered tasks run is decided by the inner service.
        /// </summary>
        public void RegisterLoadTaskAsync(Func<UniTask> task)
        {
            _sceneServiceImplementation.RegisterLoadTaskAsync(task);
        }

        public void UnRegisterLoadTaskAsync(Func<UniTask> task)
        {
            _sceneServiceImplementation.UnRegisterLoadTaskAsync(task);
        }

        public event Action<string> OnUnloadScene
        {
            add => _sceneServiceImplementation.OnUnloadScene+=value;
            remove => _sceneServiceImplementation.OnUnloadScene-=value;
        }
        public event Action<string> OnSceneUnloaded
        {
            add => _sceneServiceImplementation.OnSceneUnloaded+=value;
            remove => _sceneServiceImplementation.OnSceneUnloaded-=value;
        }
    }
}
