// Stand-in for TextMeshPro (TMPro): a text component that keeps its text; nothing is drawn.
using UnityEngine;

namespace TMPro;

public class TMP_Text : Component
{
    public string text;
}
