// Example: a game's scene service behind SceneServiceImplement, for the scenes named in args.
#:project ../src/ElvaTro.SceneManagement.csproj
using Cysharp.Threading.Tasks;
using ElvaTro.SceneManagement;
using UnityEngine.SceneManagement;

// Calls made on service reach NamedScenes through the wrapper, and GetScenes hands back args
// whatever tags are given, so every command-line argument is loaded and then unloaded.
var service = new GameSceneService(new NamedScenes(args));
// Print builds a handler that writes a label before the scene name; Print("load") given "Menu"
// writes "load Menu".
Action<string> Print(string what) => scene => Console.WriteLine($"{what} {scene}");
service.OnLoadScene += Print("load");
service.OnSceneLoadProgress += (scene, progress) => Console.WriteLine($"progress {scene} {progress}");
service.OnSceneLoaded += Print("loaded");
service.OnUnloadScene += Print("unload");
service.OnSceneUnloaded += Print("unloaded");
// Each load is awaited before the next starts, and every unload runs only after all loads have
// finished.
foreach (var scene in service.GetScenes()) await service.LoadSceneAsync(scene, default);
foreach (var scene in service.GetScenes()) await service.UnloadSceneAsync(scene, default);

class GameSceneService(ISceneService scenes) : SceneServiceImplement
{
    /// <summary>
    /// The base class reads this property to find the service it wraps; here it is the NamedScenes
    /// passed in.
    /// </summary>
    protected override ISceneService _sceneServiceImplementation => scenes;
}

class NamedScenes(string[] names) : ISceneService
{
    public bool InitializeMainSceneOnLoad => false;
    public event Action<string>? OnLoadScene, OnSceneLoaded, OnUnloadScene, OnSceneUnloaded;
    public event Action<string, float>? OnSceneLoadProgress;
    /// <summary>
    /// The tags are ignored, so every query yields the same names.
    /// </summary>
    public string[] GetScenes(params string[] tags) => names;
    public void RegisterLoadTaskAsync(Func<UniTask> task) { }
    public void UnRegisterLoadTaskAsync(Func<UniTask> task) { }

    public UniTask LoadSceneAsync(string sceneName, CancellationToken cancellationToken, LoadSceneMode loadSceneMode, bool activateOnLoad)
    {
        OnLoadScene?.Invoke(sceneName);
        OnSceneLoadProgress?.Invoke(sceneName, 1f);
        OnSceneLoaded?.Invoke(sceneName);
        // A default UniTask holds no task, so its GetAwaiter falls back to Task.CompletedTask and
        // the await finishes at once.
        return default;
    }

    public UniTask UnloadSceneAsync(string sceneName, CancellationToken cancellationToken)
    {
        OnUnloadScene?.Invoke(sceneName);
        OnSceneUnloaded?.Invoke(sceneName);
        return default;
    }
}
