/*
 * Tests how the toolbar and the hierarchy window change the element tree. Adding from the toolbar
 * nests into the selected layout, and deleting a layout also removes its descendants. Dragging in
 * the hierarchy moves an element with its children inside another element, and reorders siblings
 * with "Above". Dropping a layout above its own child is refused. Each test checks the project's
 * Children and AllChildren directly, and ends by checking that no errors were logged.
 */
using System.Linq;
using CyraVia.SoldeVik;
using UnityEditor.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class ToolbarHierarchyTests
    {
        [Fact]
        public void ToolbarClickAddsElementIntoSelectedLayout()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "MyWin");
            session.Show("XGUI: Toolbar");
            EditorHost.Click("GUIVerticalLayout");
            // The vertical layout added just before is still selected, so the button goes inside
            // it instead of at the root.
            EditorHost.Click("GUIButton");

            var root = XGUIEditor.ActiveProject.Children;
            Assert.Single(root);
            Assert.IsType<GUIVerticalLayout>(root[0]);
            Assert.IsType<GUIButton>(Assert.Single(root[0].Children));
            Assert.Contains(session.Show("XGUI - Hierarchy"), r => r.Text == root[0].Children[0].Name);

            // Deleting the layout deletes each of its children.
            XGUIEditor.ActiveProject.AddUIElementAsChild(typeof(GUILabel), root[0]);
            // Opens the context menu on the layout's row so that "Delete" can be chosen.
            EditorHost.Click(session.Show("XGUI - Hierarchy").First(r => r.Text == root[0].Name).Index, 1);
            Assert.True(EditorHost.Choose("Delete"));
            // AllChildren is empty, so the nested button and label were deleted along with their
            // layout.
            Assert.Empty(XGUIEditor.ActiveProject.AllChildren);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void MovingElementWithChildrenInsideLayoutKeepsItsChildren()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "MyWin");
            var windows = EditorHost.Windows.ToList();
            var toolbar = session.Show("XGUI: Toolbar");
            EditorHost.Click("GUIHorizontalLayout");
            EditorHost.Click("GUIButton");
            // Dragging from the toolbar onto the MyWin window with no target row (-1) adds a
            // vertical layout at the root, after the horizontal layout that holds the button.
            EditorHost.Drag(toolbar.First(r => r.Text == "GUIVerticalLayout").Index, windows.FindIndex(w => w.titleContent.text == "MyWin"), -1);
            var project = XGUIEditor.ActiveProject;
            var moved = project.Children[0];
            var child = moved.Children[0];
            var target = project.Children[1];

            var shown = session.Show("XGUI - Hierarchy");
            EditorHost.Drag(shown.First(r => r.Text == moved.Name).Index, windows.FindIndex(w => w.titleContent.text == "XGUI - Hierarchy"), shown.First(r => r.Text == target.Name).Index);
            // Choosing "Inside" the target row makes the dragged layout a child of the vertical
            // layout.
            Assert.True(EditorHost.Choose("Inside " + target.Name));

            // The horizontal layout moved under the vertical layout, which is now the only root
            // element, and it keeps its button.
            Assert.Same(moved, Assert.Single(project.Children).Children.Single());
            Assert.Same(child, Assert.Single(moved.Children));
            Assert.Contains(child, project.AllChildren);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void DroppingALayoutAboveItsOwnChildLeavesTheTreeAsItWas()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "MyWin");
            session.Show("XGUI: Toolbar");
            EditorHost.Click("GUIVerticalLayout");
            EditorHost.Click("GUILabel");
            var project = XGUIEditor.ActiveProject;
            var layout = project.Children[0];
            var label = layout.Children[0];

            var shown = session.Show("XGUI - Hierarchy");
            int hierarchy = EditorHost.Windows.ToList().FindIndex(w => w.titleContent.text == "XGUI - Hierarchy");
            EditorHost.Drag(shown.First(r => r.Text == layout.Name).Index, hierarchy, shown.First(r => r.Text == label.Name).Index);
            // Choose returns false because no "Above" option is offered for a drop onto an element
            // inside the one being dragged, so nothing moves.
            Assert.False(EditorHost.Choose("Above " + label.Name));

            Assert.Same(layout, Assert.Single(project.Children));
            Assert.Same(label, Assert.Single(layout.Children));
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void DroppingAnElementAboveALaterSiblingPutsItJustAboveIt()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "MyWin");
            session.Show("XGUI: Toolbar");
            EditorHost.Click("GUILabel");
            EditorHost.Click("GUIButton");
            EditorHost.Click("GUIToggle");
            var project = XGUIEditor.ActiveProject;
            var (first, second, third) = (project.Children[0], project.Children[1], project.Children[2]);

            var shown = session.Show("XGUI - Hierarchy");
            int hierarchy = EditorHost.Windows.ToList().FindIndex(w => w.titleContent.text == "XGUI - Hierarchy");
            EditorHost.Drag(shown.First(r => r.Text == first.Name).Index, hierarchy, shown.First(r => r.Text == third.Name).Index);
            Assert.True(EditorHost.Choose("Above " + third.Name));

            // The first element is placed just before the third, so the order goes from first,
            // second, third to second, first, third.
            Assert.Equal(new[] { second, first, third }, project.Children);
            Assert.Empty(session.Errors);
        }
    }
}
