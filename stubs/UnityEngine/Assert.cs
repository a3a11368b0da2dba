// Stand-in for Unity's UnityEngine.Assertions namespace: src only names it in a using directive, so Assert has no members here.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
