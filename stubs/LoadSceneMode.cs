// Stand-in for Unity's LoadSceneMode; Unity is not here.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
}
