/*
 * A fixed-width popup, centred over a parent window, in which DragDropManager draws its drop
 * options. It closes itself once DragDropManager.ShowDropOptions turns false, and losing focus
 * cancels the drop.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEditor;
using CyraVia.SoldeVik.Utilities;

namespace CyraVia.SoldeVik
{
    public class DropActionWindow : EditorWindow
    {
        public string Title;

        public static void ShowActions(Rect parentWindowRect, List<DropActionData> actions, string title)
        {
            DropActionWindow window = CreateInstance<DropActionWindow>();
            // Only the list's count is used; OnGUI draws the options from DragDropManager. The
            // height is 30 pixels per action plus 30, capped at 390: 3 actions give 120, and 20
            // actions give 630, capped to 390.
            float height = actions.Count * 30 + 30;
            height = Mathf.Min(390, height);

            float xPos = parentWindowRect.x + (parentWindowRect.width / 2) - (250 / 2);
            float yPos = (parentWindowRect.y + (parentWindowRect.height / 2) - (height / 2));
            // Centred on the parent, but clamped so the top edge never goes above y 0.
            yPos = Mathf.Max(0, yPos);
            
            window.Title = title;
            window.minSize = new Vector2(250, height);
            window.maxSize = new Vector2(250, height);
            window.position = new Rect(new Vector2(xPos, yPos), new Vector2(250, height));
            window.ShowPopup();
            window.Focus();
        }

        public void OnGUI()
        {
            GUI.skin = ControlWindow.ActiveEditorSkin;
            DragDropManager.ShowDrop(Title);
        }



        /// <summary>
        /// Runs every editor tick: keeps repainting while the options are shown and closes once
        /// they are gone.
        /// </summary>
        public void Update()
        {
            if (!DragDropManager.ShowDropOptions)
            {
                Close();
            }
            else
            {
                Repaint();
            }
        }

        public void OnLostFocus()
        {
            DragDropManager.Cancel();
        }

    }

}
