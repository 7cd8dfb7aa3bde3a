/*
 * Checks layout serialization without the editor windows: layouts are made with
 * XProject.CreateProject and AddUIElementAsChild, written with ToXML and read into a fresh project
 * with LoadFromXML. Each test constructs an EditorSession and discards it, using only the editor
 * start-up its constructor performs.
 */
using System.Linq;
using CyraVia.SoldeVik;
using Xunit;

namespace XGUI.Tests
{
    public class LayoutXmlTests
    {
        [Fact]
        public void LayoutWrittenToXmlAndReadBackKeepsTreeNamesAndValues()
        {
            new EditorSession();
            IProject layout = XProject.CreateProject(new XProjectSettings(typeof(MonoBehaviourProject)) { Name = "Round Trip" });
            var button = layout.AddUIElementAsChild(typeof(GUIButton), null);
            // Text with an ampersand, angle brackets and quotes must come back unchanged after the
            // round trip.
            button.ContentText = "Save & <Quit>";
            var vertical = layout.AddUIElementAsChild(typeof(GUIVerticalLayout), null);
            var label = layout.AddUIElementAsChild(typeof(GUILabel), vertical);
            label.ContentText = "a < b \"quoted\"";
            // A tooltip read through an indexer, items[2], keeps its index type and value.
            var source = new DataSource(layout, label, "this", null, DataSource.DataSourceLinkType.Field, DataSource.DataSourceLocations.Local);
            source.AddChild("items", DataSource.DataSourceLinkType.Property, typeof(string), new System.Collections.Generic.List<System.Type> { typeof(int) });
            source.GetChild(0).IndexerDataFields[0].SetObjValue(2);
            label._ContentTooltip.Source = SourceType.DataSource;
            label._ContentTooltip.DataSource_Get = source;

            string xml = layout.ToXML();
            Assert.Contains("versionMinor=\"9\"", xml);
            IProject loaded = XProject.CreateProject(new XProjectSettings(typeof(MonoBehaviourProject)));
            loaded.LoadFromXML(xml);

            Assert.Equal("Round Trip", loaded.Settings.Name);
            // Only the button and the vertical layout are top-level; the label must come back
            // under the vertical layout, with its Parent being that loaded element.
            Assert.Equal(new[] { typeof(GUIButton), typeof(GUIVerticalLayout) }, loaded.Children.Select(c => c.GetType()));
            var loadedButton = (XGUIElement)loaded.Children[0];
            var loadedLabel = (XGUIElement)loaded.Children[1].Children.Single();
            Assert.Equal(button.Name, loadedButton.Name);
            Assert.Equal("Save & <Quit>", loadedButton.ContentText);
            Assert.Equal(label.Name, loadedLabel.Name);
            Assert.Equal("a < b \"quoted\"", loadedLabel.ContentText);
            Assert.Same(loaded.Children[1], loadedLabel.Parent);
            var indexed = loadedLabel._ContentTooltip.DataSource_Get.GetChild(0);
            Assert.Equal(new[] { typeof(int) }, indexed.IndexerTypes);
            // The index must come back as the value 2 in its one indexer field, beside the int
            // index type.
            Assert.Equal(2, Assert.Single(indexed.IndexerDataFields).ObjValue());
        }

        [Fact]
        public void ALayoutWithoutTypeDataOrAHandlersMethodCallIsWrittenAndTypeAttributesAreRead()
        {
            new EditorSession();
            var document = new System.Xml.XmlDocument();
            // ReadAttribute<Type> must turn the full type name in elementType into the GUIButton
            // type.
            document.LoadXml("<eventHandler type=\"MouseDown\" elementType=\"CyraVia.SoldeVik.GUIButton\" />");
            Assert.Equal(typeof(GUIButton), XMLUtilities.ReadAttribute<System.Type>(document.DocumentElement, "elementType", null));

            IProject layout = XProject.CreateProject(new XProjectSettings(typeof(MonoBehaviourProject)) { Name = "Handlers" });
            var button = layout.AddUIElementAsChild(typeof(GUIButton), null);
            // A handler read from that element has no method call, yet the layout must still write
            // and reload with its MouseDown type.
            button.EventHandlers.Add(XEventHandler.FromXML(layout, button, document.DocumentElement));
            IProject loaded = XProject.CreateProject(new XProjectSettings(typeof(MonoBehaviourProject)));
            loaded.LoadFromXML(layout.ToXML());
            Assert.Equal(UnityEngine.EventType.MouseDown, ((XGUIElement)loaded.Children.Single()).EventHandlers.Single().Type);

            // A project made with new instead of CreateProject, and passed through
            // OnBeforeSerialize then OnAfterDeserialize, must still end with non-null TypeData.
            var unsaved = new MonoBehaviourProject();
            unsaved.OnBeforeSerialize();
            unsaved.OnAfterDeserialize();
            Assert.NotNull(unsaved.Settings.TypeData);
        }
    }
}
