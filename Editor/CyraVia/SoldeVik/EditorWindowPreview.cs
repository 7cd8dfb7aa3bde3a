/*
 * Preview window for EditorWindowProject. It exposes its own maxSize and position to the editor as
 * variables, each through a getter and a setter that casts the stored object back. It routes the
 * IProjectPreview Show and Focus calls to the EditorWindow base.
 */
using UnityEditor;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    [RegisterProjectPreview(typeof(EditorWindowProject))]
    public class EditorWindowPreview : PreviewWindow, IProjectPreview
    {
        #region Variables

        public override void setupEditorVariables()
        {
            updateVariable("maxSize", typeof(Vector2),
                () => maxSize,
                p => maxSize = (Vector2)p);
            updateVariable("position", typeof(Rect),
                () => position,
                p => position = (Rect)p);
        }

        #endregion

        #region IProjectPreview implements

        void IProjectPreview.Show()
        {
            base.Show();
        }
        void IProjectPreview.Focus()
        {
            base.Focus();
        }

        #endregion
    }
}
