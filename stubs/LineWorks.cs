// Stand-in for the LineWorks vector-graphics plug-in: just the canvas, its graphic's list of
// shapes, their style lists and the fill whose opacity the game fades. Nothing is drawn. The
// LineWorks enums the game holds in src/LineWorks are not defined again here.
using System.Collections.Generic;
using UnityEngine;

namespace LineWorks
{
    public class LW_Style
    {
        public float opacity = 1;
    }
    public class LW_Fill : LW_Style
    {
        public Color color = Color.white;
    }

    public class LW_Styles
    {
        public List<LW_Style> list = new List<LW_Style>();
    }

    public class LW_Graphic
    {
        public string name;
        public LW_Styles styles = new LW_Styles();
    }

    public class LW_Group : LW_Graphic
    {
        public List<LW_Graphic> list = new List<LW_Graphic>();
    }

    public class LW_Canvas : MonoBehaviour
    {
        public LW_Group graphic = new LW_Group();
    }
}
