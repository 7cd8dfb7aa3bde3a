/*
 * Exercises the Editor Window preview. The tests cover drawing every toolbar element, moving and
 * resizing an element with its edit-mode handles, DragElement and MoveElement acting on a target,
 * picking an object in an object field, closing another layout's preview, and dropping assets onto
 * the preview or onto a button. CreateLayoutWithPlacedButton gives several tests a button with a
 * known position and size to measure changes against. Every test ends by checking that the session
 * logged no errors.
 */
using System.Linq;
using CyraVia.SoldeVik;
using UnityEditor;
using UnityEditor.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class PreviewTests
    {
        // An Editor Window layout of this name holding one button placed by its rect at
        // (100, 100), 100 by 30.
        static XGUIElement CreateLayoutWithPlacedButton(string name)
        {
            EditorSession.CreateLayout("EditorWindow", name);
            var button = XGUIEditor.ActiveProject.AddUIElement(typeof(GUIButton));
            button.PositionType = CyraVia.SoldeVik.XGUI.ElementPositionType.Specify;
            button.Position = new Vector2(100, 100);
            button.Size = new Vector2(100, 30);
            // The returned button is the element whose Position and Size the tests read back after
            // acting on the preview.
            return button;
        }

        [Fact]
        public void EveryElementTypeOfTheToolbarDrawsInThePreview()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "AllElements");
            EditorSession.Focus<ElementToolbarWindow>();
            var toolbar = EditorHost.Show();
            // Toolbar rows drawn before the "CODE" button are the element entries, so only GUI
            // elements are added and no code blocks are.
            var code = toolbar.First(r => r.Kind == "Button" && r.Text == "CODE").Index;
            foreach (var entry in toolbar.Where(r => r.Kind == "Label" && r.Index < code).ToList())
                EditorHost.Click(entry.Index);

            EditorSession.Focus<EditorWindowPreview>();
            var shown = EditorHost.Show();

            // Counted over AllChildren, so nested elements count too. The layout must end up
            // holding 43 distinct element types.
            Assert.Equal(43, XGUIEditor.ActiveProject.AllChildren.Select(e => e.GetType()).Distinct().Count());
            // A knob the user never touched must be drawn with its value at 0.5.
            Assert.Contains(shown, r => r.Kind == "Knob" && (float)r.Value == 0.5f);
            Assert.Contains(shown, r => r.Kind == "EnumPopup");
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void MovingAnElementWithItsHandleInEditModeChangesItsPosition()
        {
            var session = new EditorSession();
            var button = CreateLayoutWithPlacedButton("Moving");

            EditorSession.Focus<EditorWindowPreview>();
            var shown = EditorHost.Show();
            // Clicking the button selects it, and its edit-mode handles appear on the next draw.
            EditorHost.Click(shown.First(r => r.Text == "Button_1").Index);
            shown = EditorHost.Show();
            var move = shown.First(r => (r.Value as Texture2D)?.name == "move-icon").Index;
            var sizeLabel = shown.First(r => r.Text.StartsWith("L: 100")).Index;
            // Drags the move icon onto another row in the same window. Only the position may
            // change; the size must stay 100 by 30.
            EditorHost.Drag(move, EditorHost.Windows.ToList().IndexOf(EditorHost.Focused), sizeLabel);

            Assert.NotEqual(new Vector2(100, 100), button.Position);
            Assert.Equal(new Vector2(100, 30), button.Size);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void ADragElementMovesItsTargetOnlyOnADragAndAMoveElementPlacesItsTarget()
        {
            var session = new EditorSession();
            var button = CreateLayoutWithPlacedButton("Dragging");
            var drag = (DragElement)XGUIEditor.ActiveProject.AddUIElement(typeof(DragElement));
            drag.TargetElement = button.Name;

            EditorSession.Focus<EditorWindowPreview>();
            // Scrolling over the button is not a drag, so the DragElement aimed at it must leave
            // its position at (100, 100).
            EditorHost.Scroll(EditorHost.Show().First(r => r.Text == "Button_1").Index, 3);
            Assert.Equal(new Vector2(100, 100), button.Position);

            // The drag element is turned off so that only the MoveElement added next acts on the
            // button.
            drag.Enabled = false;
            var move = (MoveElement)XGUIEditor.ActiveProject.AddUIElement(typeof(MoveElement));
            move.TargetElement = button.Name;
            move.XValue.Value = 20;
            move.YValue.Value = 40;
            EditorHost.Show();
            EditorHost.Show();
            // After the two draws the MoveElement has placed the button at its X and Y values,
            // (20, 40).
            Assert.Equal(new Vector2(20, 40), button.Position);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void AnObjectPickedInTheObjectFieldBecomesItsValue()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "Picking");
            var field = (GUIObjectField)XGUIEditor.ActiveProject.AddUIElement(typeof(GUIObjectField));
            // The field starts with the information icon, so the test only passes if the typed
            // pick replaces that value.
            field.Value.Value = AssetDatabase.LoadAssetAtPath("Assets/XGUI/Resources/XGUI/Images/UI Icons/information-icon.png", typeof(Texture2D));

            EditorSession.Focus<EditorWindowPreview>();
            EditorHost.Click(EditorHost.Show().First(r => r.Kind == "ObjectField").Index);
            EditorHost.Type("Assets/XGUI/Resources/XGUI/Images/UI Icons/gameobject-icon.png");

            Assert.Equal("gameobject-icon", field.Value.Value.name);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void DraggingTheCornerHandlePastTheTopLeftKeepsTheElementsMinimumSize()
        {
            var session = new EditorSession();
            var button = CreateLayoutWithPlacedButton("Corner");

            EditorSession.Focus<EditorWindowPreview>();
            EditorHost.Click(EditorHost.Show().First(r => r.Text == "Button_1").Index);
            var shown = EditorHost.Show();
            var corner = shown.First(r => (r.Value as Texture2D)?.name == "wysiwyg-handle").Index;
            // The drop target is a button whose bottom edge is at or above y = 100, the button's
            // top, so the corner is dragged past the top-left.
            var aboveLeft = shown.First(r => r.Kind == "Button" && r.Rect.yMax <= 100).Index;
            EditorHost.Drag(corner, EditorHost.Windows.ToList().IndexOf(EditorHost.Focused), aboveLeft);

            // Dragging the corner beyond the opposite edge must not make the size zero or
            // negative. The size stops at (23, 4).
            Assert.Equal(new Vector2(23, 4), button.Size);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void ClosingAnEarlierLayoutsPreviewKeepsTheLaterLayoutEdited()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "First");
            EditorSession.CreateLayout("EditorWindow", "Second");
            var second = XGUIEditor.ActiveProject;

            // The First layout's preview is closed while Second is active, and Second must stay
            // the active project.
            EditorHost.Close(EditorHost.Windows.ToList().FindIndex(w => w.titleContent.text == "First"));

            Assert.Same(second, XGUIEditor.ActiveProject);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void ATextureDroppedOnThePreviewIsAddedAsAButton()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "Dropped");
            var preview = EditorSession.Focus<EditorWindowPreview>();
            // A folder dropped on the preview, not on any row (-1), opens no drop window, so focus
            // stays on the preview.
            EditorHost.DragAsset("Assets/XGUI/Layouts", preview, -1);
            Assert.IsType<EditorWindowPreview>(EditorHost.Focused);

            // A texture dropped on the preview opens a DropActionWindow that offers what to do
            // with the texture.
            EditorHost.DragAsset("Assets/XGUI/Resources/XGUI/Images/UIControls/wysiwyg-handle.png", preview, -1);
            Assert.IsType<DropActionWindow>(EditorHost.Focused);
            EditorHost.Click("Add image as button");

            // "Add image as button" must add exactly one GUIButton with the dropped texture as its
            // content image.
            var button = Assert.IsType<GUIButton>(Assert.Single(XGUIEditor.ActiveProject.Children));
            Assert.Equal("wysiwyg-handle", button._ContentImage.Value.name);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void ATextureDroppedOnAButtonSetsItsImageAfterThePreviewRepaints()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "Dropped");
            var button = XGUIEditor.ActiveProject.AddUIElement(typeof(GUIButton));
            var preview = EditorSession.Focus<EditorWindowPreview>();
            var window = (EditorWindowPreview)EditorHost.Focused;

            EditorHost.DragAsset("Assets/XGUI/Resources/XGUI/Images/UIControls/wysiwyg-handle.png", preview, EditorHost.Show().First(r => r.Text == button.Name).Index);
            // A Repaint pass of the preview is run by hand after the drop onto the button's row
            // and before the action is chosen.
            IMGUI.RunPass(EditorHost.StateOf(window), new Event { type = EventType.Repaint }, window.position.size, window.OnGUI);
            EditorHost.Click("Set as content image");

            Assert.Equal("wysiwyg-handle", button._ContentImage.Value.name);
            Assert.Empty(session.Errors);
        }
    }
}
