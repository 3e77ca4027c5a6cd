// Stand-in for the UnityEngine.UI and UnityEngine.SceneManagement namespaces, which src imports
// without using.
namespace UnityEngine.UI
{
}

namespace UnityEngine.SceneManagement
{
}
