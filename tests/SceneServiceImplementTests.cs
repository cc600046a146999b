/*
 * Tests check that SceneServiceImplement passes property reads, method calls and event
 * subscriptions on to the service its subclass returns, using an NSubstitute mock of
 * ISceneService. Events are raised on the mock and must reach handlers added through the wrapper.
 * Returned UniTasks are checked to be the mock's own. Each test gets a fresh mock and a fresh seen
 * list.
 */
using Cysharp.Threading.Tasks;
using ElvaTro.SceneManagement;
using NSubstitute;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneServiceImplementTests
{
    class Wrapper(ISceneService inner) : SceneServiceImplement
    {
        protected override ISceneService _sceneServiceImplementation => inner;
    }

    readonly ISceneService inner = Substitute.For<ISceneService>();
    readonly List<string> seen = new();
    readonly CancellationToken token = new CancellationTokenSource().Token;
    /// <summary>
    /// The wrapped task never completes, so a result that is not completed shows that the wrapper
    /// returned the mock's task and did not finish on its own.
    /// </summary>
    readonly UniTask pending = new(new TaskCompletionSource().Task);
    /// <summary>
    /// Each read builds a new Wrapper, so handlers added through one wrapper and removed through
    /// another only match because both go to the shared mock.
    /// </summary>
    SceneServiceImplement service => new Wrapper(inner);

    /// <summary>
    /// Scene and progress are joined into one entry; "progress" with 1f gives "progress1".
    /// </summary>
    void Progress(string scene, float progress) => seen.Add(scene + progress);

    [Fact]
    public void ScenesArePassedOn()
    {
        inner.InitializeMainSceneOnLoad.Returns(true);
        inner.GetScenes("menu", "level").Returns(["Menu"]);
        Assert.True(service.InitializeMainSceneOnLoad);
        Assert.Equal(["Menu"], service.GetScenes("menu", "level"));
    }

    [Fact]
    public void LoadAndItsEventsArePassedOn()
    {
        inner.LoadSceneAsync("Menu", token, LoadSceneMode.Single, false).Returns(pending);
        service.OnLoadScene += seen.Add;
        service.OnSceneLoadProgress += Progress;
        service.OnSceneLoaded += seen.Add;
        Assert.False(service.LoadSceneAsync("Menu", token, LoadSceneMode.Single, false).GetAwaiter().IsCompleted);
        // The first pass raises each event with the handlers attached; the second pass comes after
        // their removal and must add nothing, so each entry appears once.
        for (var i = 0; i < 2; i++)
        {
            inner.OnLoadScene += Raise.Event<Action<string>>("load");
            inner.OnSceneLoadProgress += Raise.Event<Action<string, float>>("progress", 1f);
            inner.OnSceneLoaded += Raise.Event<Action<string>>("loaded");
            service.OnLoadScene -= seen.Add;
            service.OnSceneLoadProgress -= Progress;
            service.OnSceneLoaded -= seen.Add;
        }
        Assert.Equal(["load", "progress1", "loaded"], seen);
    }

    [Fact]
    public void UnloadAndItsEventsArePassedOn()
    {
        inner.UnloadSceneAsync("Menu", token).Returns(pending);
        service.OnUnloadScene += seen.Add;
        service.OnSceneUnloaded += seen.Add;
        Assert.False(service.UnloadSceneAsync("Menu", token).GetAwaiter().IsCompleted);
        for (var i = 0; i < 2; i++)
        {
            inner.OnUnloadScene += Raise.Event<Action<string>>("unload");
            inner.OnSceneUnloaded += Raise.Event<Action<string>>("unloaded");
            service.OnUnloadScene -= seen.Add;
            service.OnSceneUnloaded -= seen.Add;
        }
        Assert.Equal(["unload", "unloaded"], seen);
    }

    [Fact]
    public void LoadTasksArePassedOn()
    {
        Func<UniTask> task = () => default;
        service.RegisterLoadTaskAsync(task);
        service.UnRegisterLoadTaskAsync(task);
        // Both calls must have reached the mock with the same delegate, register before
        // unregister.
        Received.InOrder(() => { inner.RegisterLoadTaskAsync(task); inner.UnRegisterLoadTaskAsync(task); });
    }
}
