/*
 * Opens the "Load Layout" utility window and records it in CurrentWindow so CloseInstances can
 * close it. XGUIEditor.loadLayoutID is reset to -1 on opening and in Awake.
 */
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
public class LoadLayoutWindow : EditorWindow {

    public static LoadLayoutWindow CurrentWindow;

    public static void ShowLoadLayoutWindow()
    {
        XGUIEditor.loadLayoutID = -1;
        CurrentWindow = ((LoadLayoutWindow)EditorWindow.GetWindow(typeof(LoadLayoutWindow),true, "Load Layout"));
    }

	public static void CloseInstances() {
        if (CurrentWindow != null)
        {
			CurrentWindow.Close();
            CurrentWindow = null;
        }
    }	

    public void Awake()
    {
        XGUIEditor.loadLayoutID = -1;
    }

	public void OnGUI()
	{
		GUI.skin = ControlWindow.ActiveEditorSkin;
	}

}
}
