/*
 * Tests MonoBehaviour layouts. A layout created in the Launcher puts a GameObject named after the
 * layout into the scene, and its RuntimeController holds the active project and draws the elements
 * in the game view. The tests check that this link survives closing the preview and a script
 * reload, that a label can show the GameObject's own name through a data binding, and that
 * "Generate Canvas" builds a canvas whose children match the drawn rects.
 * CreateMonoBehaviourLayout sets up a layout for each test, and Children reads a transform's child
 * list so the canvas tree can be inspected.
 */
using System.Collections.Generic;
using System.Linq;
using CyraVia.SoldeVik;
using UnityEditor.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class MonoBehaviourCanvasTests
    {
        // Creates a MonoBehaviour layout in the Launcher ("Create New" GameObject) and adds the
        // named elements from the element toolbar, each after the one before.
        static void CreateMonoBehaviourLayout(EditorSession session, string name, params string[] elements)
        {
            // Queued before the layout is created so that a dialog raised during creation gets
            // "ok".
            session.Answers.Enqueue("ok");
            EditorSession.CreateLayout("MonoBehaviour", name);
            EditorSession.Focus<ElementToolbarWindow>();
            EditorHost.Show();
            foreach (var element in elements)
                EditorHost.Click(element);
        }

        /// <summary>
        /// Reads the non-public m_Children list of the Transform by reflection, which gives the
        /// child transforms in their stored order.
        /// </summary>
        static List<Transform> Children(GameObject go) =>
            (List<Transform>)typeof(Transform).GetField("m_Children", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(go.transform);

        [Fact]
        public void MonoBehaviourLayoutMadeInTheLauncherDrawsInTheGameView()
        {
            var session = new EditorSession();
            CreateMonoBehaviourLayout(session, "Hud", "GUILabel", "GUIButton");

            var go = Scene.Objects.Single(o => o.name == "Hud");
            Assert.Same(XGUIEditor.ActiveProject, go.GetComponent<RuntimeController>().MyProject);
            var shown = EditorHost.Game();
            // The game view draws the elements in the order they were added, so the label comes
            // before the button.
            Assert.Equal(new[] { "Label", "Button" }, shown.Select(r => r.Kind));

            // Focus returns the index of the preview window in EditorHost.Windows, and that index
            // is used to fetch the window as an IProjectPreview.
            var preview = (IProjectPreview)EditorHost.Windows[EditorSession.Focus<MonoBehaviourPreview>()];
            // Closing the focused preview must unregister it from XGUIEditor.ProjectPreviews while
            // the scene component keeps its project.
            EditorHost.Close(EditorHost.Windows.ToList().IndexOf(EditorHost.Focused));
            Assert.DoesNotContain(preview, XGUIEditor.ProjectPreviews);
            Assert.NotNull(go.GetComponent<RuntimeController>().MyProject);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void MonoBehaviourLayoutDrawsInTheGameViewAfterAScriptReload()
        {
            var session = new EditorSession();
            CreateMonoBehaviourLayout(session, "Hud", "GUILabel", "GUIButton");
            var go = Scene.Objects.Single(o => o.name == "Hud");
            var before = go.GetComponent<RuntimeController>();
            var project = before.MyProject;

            // A reload replaces both the component and its project. The new project must become
            // the active one and must still draw both elements.
            EditorHost.Reload();

            var after = go.GetComponent<RuntimeController>();
            Assert.NotSame(before, after);
            Assert.NotSame(project, after.MyProject);
            Assert.Same(after.MyProject, XGUIEditor.ActiveProject);
            Assert.Equal(new[] { "Label", "Button" }, EditorHost.Game().Select(r => r.Kind));
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void LabelTextBoundToGameObjectNameShowsTheGameObjectsName()
        {
            var session = new EditorSession();
            CreateMonoBehaviourLayout(session, "Hud", "GUILabel");
            EditorSession.Focus<ElementInspector>();
            EditorHost.Show();
            EditorHost.Click("GUIContent");
            // Opens the data source chooser for the label's _ContentText property, which is the
            // control drawn right after that row.
            EditorSession.ClickAfter(null, "_ContentText", "Data Source");
            EditorHost.Click("Local");
            // The ">" button opens the members of gameObject, and "Select" on its name row binds
            // the label text to gameObject.name.
            EditorSession.ClickAfter(null, "gameObject", ">");
            EditorSession.ClickAfter(null, "name", "Select");

            Assert.Equal("Hud", EditorHost.Game().Single(r => r.Kind == "Label").Text);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void GenerateCanvasButtonMakesACanvasWithTheDrawnElements()
        {
            var session = new EditorSession();
            CreateMonoBehaviourLayout(session, "Menu", "GUILabel", "GUIVerticalLayout", "GUIButton");
            // The button's drawn rect is taken from the game view before the canvas is generated,
            // so it can be compared with the generated RectTransform.
            var button = EditorHost.Game().Single(r => r.Kind == "Button");

            EditorSession.Focus<ControlWindow>();
            EditorHost.Show();
            EditorHost.Click("Generate Canvas");

            var canvas = Scene.Objects.Single(o => o.GetComponent<Canvas>() != null);
            // Only the label and the vertical layout sit directly under the canvas, and Button_3
            // must be nested inside the vertical layout.
            Assert.Equal(new[] { "Label_1", "Vertical Layout_2" }, Children(canvas).Select(t => t.gameObject.name));
            var vertical = (RectTransform)Children(canvas)[1];
            var inner = (RectTransform)Assert.Single(Children(vertical.gameObject));
            Assert.Equal("Button_3", inner.gameObject.name);
            // The game view rect has y growing downward and anchored positions have y growing
            // upward, so y is negated. The parent's and the child's anchored positions add up to
            // the absolute place; for example, a button drawn at (10, 40) must come out at (10,
            // -40).
            Assert.Equal(new Vector2(button.Rect.x, -button.Rect.y), vertical.anchoredPosition + inner.anchoredPosition);
            Assert.Equal(button.Rect.size, inner.sizeDelta);
            Assert.Empty(session.Errors);
        }
    }
}
