// Stand-in for TextMesh Pro: only the font asset type that the game's own TMPro files (src/TMPro)
// name. Nothing is rendered.
namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object { }
}
