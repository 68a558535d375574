using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class MyBrush : GridBrushBase
{ 
}

#if UNITY_EDITOR
[CustomEditor(typeof(MyBrush))]
public class MyBrushEditor : GridBrushEditorBase
{

}
#endif
