/*
 * Base class for all layout elements. It holds the shared data fields for expansion, colors,
 * content text, image, tooltip and style name, and derives IMGUI layout options, style and content
 * from them. It also writes elements to XML with their children, event handlers and variables, and
 * reads them back. On each Repaint, captureLastRect records the element's rectangle and passes a
 * display offset from parent to child. Hit-testing, outline drawing and the canvas export methods
 * read that offset. Code-group elements have no rectangle of their own; outline drawing and
 * hit-testing look through them to their children.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CyraVia.SoldeVik {
    [System.Serializable()]
    public class XGUIElement : Element, IElement {
        /// <summary>
        /// Backing data fields for ExpandWidth and ExpandHeight. getLayoutOptions reads them to
        /// choose between expansion and a fixed size.
        /// </summary>
        public DataField<bool> _ExpandWidth;
        public DataField<bool> _ExpandHeight;
        [SerializeField()]
        public Vector2 scrollPosition;

        [SerializeField()]
        public bool DisplayChildrenInEditor = false;

        public DataField<Color32> _BackgroundColor;
        public DataField<Color32> _ContentColor;
        public DataField<string> _ContentText;
        public DataField<Texture2D> _ContentImage;
        public DataField<string> _ContentTooltip;

        /// <summary>
        /// Rectangle from the last Repaint, in the coordinate space of the enclosing group. It is
        /// set only by captureLastRect.
        /// </summary>
        private Rect _LastDisplayRect;
        /// <summary>
        /// Offset added to children's rectangles to map them into the outermost space. It changes
        /// only at clip regions, by their position minus their inner scroll offset.
        /// </summary>
        private Vector2 _LastDisplayOffset;
        /// <summary>
        /// The last display rectangle shifted by the parent's display offset. ContainsRealPosition
        /// and FindTopPositionContainer use this form.
        /// </summary>
        private Rect _LastRealDisplayRect;

        [SerializeField()]
        public DataField<string> _MyStyleName;

        [SerializeField()]
        public GUIElementClickEvent OnClickedEvent;

        /// <summary>
        /// Each handler fires from checkEvents when the current event type matches. The list is
        /// written to and read from the eventHandlers XML node.
        /// </summary>
        public List<XEventHandler> EventHandlers = new List<XEventHandler>();

        /// <summary>
        /// Cache for getStyle, reused while its name still equals MyStyleName.
        /// </summary>
        private UnityEngine.GUIStyle myStyle;

        // FULLY get only versions of the basic items
        public virtual string ElementName {
            get { return _elementName; }
        }

        public virtual ElementGroups.GroupTypes ElementGroup {
            get { return _elementGroup; }
        }

        public virtual bool AllowChildren {
            get { return _AllowChildren; }
        }

        public virtual bool AllowVariables {
            get { return _AllowVariables; }
        }

        public virtual bool UsesGUIContent {
            get { return _UsesGUIContent; }
        }

        public virtual bool UsesStyle {
            get { return _UsesStyle; }
        }

        public virtual bool UsesGUIColors {
            get { return _UsesGUIColors; }
        }

        public virtual bool UsesCustomSettings {
            get { return _UsesCustomSettings; }
        }

        public virtual bool UsesLayoutOptions {
            get { return _UsesLayoutOptions; }
        }

        /// <summary>
        /// True by default. The code elements IfBlock, MoveElement and SetVariable override it to
        /// false.
        /// </summary>
        public virtual bool UseEventHandlers {
            get { return true; }
        }

        public virtual bool canUseAbsolutePosition {
            get { return _canUseAbsolutePosition; }
        }

        public virtual bool RequiresAbsolutePosition {
            get { return _RequiresAbsolutePosition; }
        }

        public virtual bool RequiresAutoPosition {
            get { return _RequiresAutoPosition; }
        }

        public virtual bool IsClipRegion {
            get { return _IsClipRegion; }
        }

        [SerializeField()]
        public XGUI.ElementPositionType PositionType = XGUI.ElementPositionType.Automatic;

        [SerializeField()]
        public GUIContent content = new GUIContent();

        [SerializeField()]
        public bool IsContentImageBuiltIn = false;

        /// <summary>
        /// False until the first Repaint capture. Until then the Contains methods report false and
        /// DrawDisplayRect draws no outline for this element.
        /// </summary>
        protected bool _IsLastRectSet = false;
        /// <summary>
        /// These two flags are plain fields rather than data fields. ToXML and FromXML store them
        /// as the attributes useBGColor and useContentColor.
        /// </summary>
        protected bool _UseBGColor = false;
        protected bool _UseContentColor = false;

        public bool ExpandWidth {
            get { return _ExpandWidth.Value; }
            set { _ExpandWidth.Value = value; }
        }

        public bool ExpandHeight {
            get { return _ExpandHeight.Value; }
            set { _ExpandHeight.Value = value; }
        }

        public bool UseBGColor {
            get { return _UseBGColor; }
            set { _UseBGColor = value; }
        }

        public Color32 BackgroundColor {
            get { return _BackgroundColor.Value; }
            set { _BackgroundColor.Value = value; }
        }

        public bool UseContentColor {
            get { return _UseContentColor; }
            set { _UseContentColor = value; }
        }

        public Color32 ContentColor {
            get { return _ContentColor.Value; }
            set { _ContentColor.Value = value; }
        }

        public string ContentText {
            get { return _ContentText.Value; }
            set { _ContentText.Value = value; }
        }

        public Texture2D ContentImage {
            get { return _ContentImage.Value; }
            set { _ContentImage.Value = value; }
        }

        public string ContentTooltip {
            get { return _ContentTooltip.Value; }
            set { _ContentTooltip.Value = value; }
        }

        public string MyStyleName {
            get { return _MyStyleName.Value; }
            set { _MyStyleName.Value = value; }
        }

        public Rect LastDisplayRect {
            get { return _LastDisplayRect; }
        }

        public Rect LastRealDisplayRect {
            get { return _LastRealDisplayRect; }
        }

        [SerializeField()]
        protected static string _elementName = "NewItem";
        /// <summary>
        /// Elements default to the GUI group. Code elements redeclare this field and override
        /// ElementGroup to return CODE.
        /// </summary>
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;

        protected static bool _AllowChildren = false;
        protected static bool _AllowVariables = false;
        protected static bool _UsesPosition = false;
        protected static bool _UsesGUIContent = false;
        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = false;
        protected static bool _UsesCustomSettings = false;
        protected static bool _UsesLayoutOptions = false;
        protected static bool _canUseAbsolutePosition = false;
        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = false;
        protected static bool _IsClipRegion = false;

        /// <summary>
        /// Reset runs inside construction, so the children list, content and base data fields all
        /// exist before any subclass constructor body runs.
        /// </summary>
        public XGUIElement() : base() {
            this.Reset();
        }

        /// <summary>
        /// Every base data field is created fresh with its default value and SourceType.None,
        /// including position, size and rotation. Any earlier values or bindings are lost whenever
        /// Reset runs.
        /// </summary>
        public virtual void InitializeBaseDataFields() {
            _ExpandWidth = new DataField<bool>(this, "_ExpandWidth", false, false, SourceType.None);
            _ExpandHeight = new DataField<bool>(this, "_ExpandHeight", false, false, SourceType.None);
            _BackgroundColor = new DataField<Color32>(this, "_BackgroundColor", Color.white, false, SourceType.None);
            _ContentColor = new DataField<Color32>(this, "_ContentColor", Color.white, false, SourceType.None);
            _MyStyleName = new DataField<string>(this, "_MyStyleName", "", false, SourceType.None);
            _ContentText = new DataField<string>(this, "_ContentText", "", false, SourceType.None);
            _Position = new DataField<Vector2>(this, "_Position", Vector2.zero, false, SourceType.None);
            _Size = new DataField<Vector2>(this, "_Size", Vector2.zero, false, SourceType.None);
            _ContentImage = new DataField<Texture2D>(this, "_ContentImage", null, false, SourceType.None);
            _ContentTooltip = new DataField<string>(this, "_ContentTooltip", "", false, SourceType.None);
            _RotationAmount = new DataField<float>(this, "_RotationAmount", 0f);
        }

        /// <summary>
        /// Rectangle built from the element's own Position and Size. checkEvents uses it for
        /// Specify-positioned elements.
        /// </summary>
        public Rect rect() {
            return new Rect(this.Position, this.Size);
        }

        /// <summary>
        /// True when text, image or tooltip is bound to a data source. Colors and the style name
        /// are not considered.
        /// </summary>
        public virtual bool IsContentDynamic() {
            if (_ContentText != null && _ContentText.Source == SourceType.DataSource)
                return true;
            else if (_ContentImage != null && _ContentImage.Source == SourceType.DataSource)
                return true;
            else if (_ContentTooltip != null && _ContentTooltip.Source == SourceType.DataSource)
                return true;
            else
                return false;
        }

        public override void Reset() {
            base.Reset();

            Children = new List<XGUIElement>();
            content = new GUIContent();
            PositionType = XGUI.ElementPositionType.Automatic;
            InitializeBaseDataFields();
        }

        /// <summary>
        /// Expansion takes precedence over a fixed size, and a size component of 0 means no
        /// constraint. Example: ExpandWidth off, Size (120, 0) and ExpandHeight off yield only
        /// Width(120).
        /// </summary>
        public UnityEngine.GUILayoutOption[] getLayoutOptions() {
            var res = new List<GUILayoutOption>();

            if (ExpandWidth) {
                res.Add(UnityEngine.GUILayout.ExpandWidth(true));
            }
            else {
                if (this.Size.x != 0)
                    res.Add(UnityEngine.GUILayout.Width(this.Size.x));
            }

            if (ExpandHeight) {
                res.Add(UnityEngine.GUILayout.ExpandHeight(true));
            }
            else {
                if (this.Size.y != 0)
                    res.Add(UnityEngine.GUILayout.Height(this.Size.y));
            }

            return res.ToArray();
        }

        public virtual void Display(bool showDraggable = false) {
        }

        public virtual void DrawDisplayRect() {
            if (!Enabled) return;

            if (_IsLastRectSet) {
                // With a border width of 1, this draws a one-pixel green frame rather than a
                // filled rectangle.
                GUI.DrawTexture(_LastDisplayRect, XGUI.WhiteTexture, ScaleMode.StretchToFill, false, 1, Color.green, 1, 0);
                // Children's rectangles were captured inside this element's group, so their frames
                // are drawn inside a group at the same rectangle.
                GUI.BeginGroup(_LastDisplayRect, Name);
                for (int i = 0; i < Children.Count; i++)
                    Children[i].DrawDisplayRect();
                GUI.EndGroup();
            }
            else if (ElementGroup == ElementGroups.GroupTypes.CODE) {
                for (int i = 0; i < Children.Count; i++)
                    Children[i].DrawDisplayRect();
            }
        }

        /// <summary>
        /// Handlers flagged InsideElementRect also require the mouse to be inside the element. For
        /// automatic layout, the element is taken to be GUILayoutUtility.GetLastRect, so this must
        /// be called straight after the element's own GUILayout control. Handlers without that flag
        /// fire on any event of their type.
        /// </summary>
        public void checkEvents() {
            for (int i = 0; i < EventHandlers.Count; i++) {
                if (EventHandlers[i].InsideElementRect) {
                    if (this.PositionType == XGUI.ElementPositionType.Specify) {
                        if (!this.rect().Contains(UnityEngine.Event.current.mousePosition))
                            continue;
                    }
                    else {
                        if (!UnityEngine.GUILayoutUtility.GetLastRect().Contains(UnityEngine.Event.current.mousePosition))
                            continue;
                    }
                }

                if (UnityEngine.Event.current.type == EventHandlers[i].Type) {
                    EventHandlers[i].methodData.ExecuteFromLayout(this.Layout);
                }
            }
        }

        /// <summary>
        /// The cached style is reused while the names agree. An empty name gives a new default
        /// style, which is cached. A name missing from the skin returns a new GUIStyle on each call
        /// and clears the cache, so the skin lookup repeats every time.
        /// </summary>
        public UnityEngine.GUIStyle getStyle() {
            // if we have a style already stored, and the style name has not change, lets just return that..
            if (myStyle != null) {
                if (myStyle.name == MyStyleName)
                    return myStyle;
                else
                    myStyle = null;
            }

            if (string.IsNullOrEmpty(MyStyleName)) {
                myStyle = new GUIStyle();
                return myStyle;
            }
            else {
                GUISkin skin = this.Layout.Skin;
                myStyle = skin.FindStyle(MyStyleName);

                if (myStyle != null)
                    return myStyle;
                else
                    return new GUIStyle();
            }
        }

        /// <summary>
        /// The same GUIContent instance is updated and returned each time, so a caller holding an
        /// earlier result sees the new text. Image and tooltip are only copied when their data
        /// fields exist.
        /// </summary>
        public UnityEngine.GUIContent getContent() {
            content.text = _ContentText.Value;

            if (_ContentImage != null)
                content.image = _ContentImage.Value;

            if (_ContentTooltip != null)
                content.tooltip = _ContentTooltip.Value;

            return content;
        }
        
        /// <summary>
        /// Elements without custom data call the protected overload with an empty string.
        /// </summary>
        public virtual string ToXML() {
            return ToXML("");
        }

        /// <summary>
        /// Output order within the element node is custom XML, data fields, the children node, the
        /// eventHandlers node, then variables. Each child is written through its own virtual ToXML,
        /// so a subclass's customData is included.
        /// </summary>
        protected virtual string ToXML(string customXML) {
            XMLElementOutput res = new XMLElementOutput();
            res.Name = "element";
            // setup attributes
            res.addAttribute("name", this.Name);
            res.addAttribute("type", this.GetType().FullName);
            res.addAttribute("groupType", this.ElementGroup);
            res.addAttribute("enabled", this.Enabled);
            res.addAttribute("positiontype", this.PositionType.ToString());

            res.addAttribute("useBGColor", this._UseBGColor);
            res.addAttribute("useContentColor", this._UseContentColor);

            if (!string.IsNullOrEmpty(customXML)) {
                res.InnerText += customXML;
            }

            res.InnerText += GetDataFieldsXML();

            if (Children.Count > 0) {
                // this element has children, push them as well
                StringBuilder childData = new StringBuilder();
                for (int i = 0; i < this.Children.Count; i++) {
                    childData.Append(Children[i].ToXML());
                }

                res.CreateChild("children", childData.ToString());
            }

            if (EventHandlers != null && EventHandlers.Count > 0) {
                StringBuilder childData = new StringBuilder();
                for (int i = 0; i < this.EventHandlers.Count; i++) {
                    childData.AppendLine(EventHandlers[i].ToXML());
                }

                res.CreateChild("eventHandlers", childData.ToString());
            }

            res.InnerText += GetVariablesXML();

            return res.ToString();
        }
        
        /// <summary>
        /// The name must not clash with another element in the layout. Example: if "Button" is
        /// taken and GetNextElementID returns 7, the element becomes "Button_7". A missing enabled
        /// attribute means the element loads disabled.
        /// </summary>
        public virtual void FromXML(XmlNode node) {
            if (node == null) return;

            var name = node.Attributes["name"].Value;

            if (Layout.IsElementNameUnique(name, this)) {
                _name = name;
            }
            else {
                _name = name + "_" + Layout.GetNextElementID();
            }

            _enabled = XMLUtilities.ReadAttribute<bool>(node, "enabled", false);
            PositionType = XMLUtilities.ReadAttribute<XGUI.ElementPositionType>(node, "positiontype", XGUI.ElementPositionType.Automatic);

            _UseBGColor = XMLUtilities.ReadAttribute<bool>(node, "useBGColor", false);
            _UseContentColor = XMLUtilities.ReadAttribute<bool>(node, "useContentColor", false);

            XmlNode eventHandlerNodes = node.SelectSingleNode("eventHandlers");

            if (eventHandlerNodes != null) {
                for (int i = 0; i < eventHandlerNodes.ChildNodes.Count; i++) {
                    var childNode = eventHandlerNodes.ChildNodes[i];
                    // Loaded handlers are appended to the existing list, so loading into an
                    // element that already has handlers adds to them.
                    XEventHandler newEventHandler = XEventHandler.FromXML(this.Layout, this, childNode);

                    if (newEventHandler != null)
                        EventHandlers.Add(newEventHandler);
                }
            }

            XmlNode dataFieldNodes = node.SelectSingleNode("datafields");

            if (dataFieldNodes != null) {
                for (int i = 0; i < dataFieldNodes.ChildNodes.Count; i++) {
                    var childNode = dataFieldNodes.ChildNodes[i];
                    if (childNode.Attributes != null && childNode.Attributes["fieldname"] != null) {
                        var dataFieldName = childNode.Attributes["fieldname"].Value;
                        // The field is looked up by name among public instance fields, so subclass
                        // fields such as IfBlock.FirstVariable are found too. Unknown names and
                        // null fields are logged and skipped.
                        var dataFieldInfo = this.GetType().GetField(dataFieldName);

                        if (dataFieldInfo != null) {
                            IDataField dataField = (IDataField)dataFieldInfo.GetValue(this);

                            if (dataField != null) {
                                dataField.FromXMLNode(this.Layout, childNode);
                            }
                            else {
                                Debug.Log("iDataField null");
                            }
                        }
                        else {
                            Debug.Log("Unable to find DataFieldType");
                        }
                    }
                }
            }
            else {
            }

            XmlNode variableNodes = node.SelectSingleNode("variables");

            if (variableNodes != null) {
                LoadVariablesFromXMLNode(this.Layout, variableNodes);
            }
        }

        /// <summary>
        /// Reflection finds every public field whose type implements IDataField, in both base and
        /// subclass, including IDataField-typed fields such as IfBlock.SecondVariable. Reboot is
        /// called on each one that is not null.
        /// </summary>
        public void Reboot() {
            var allDataFields = from f in this.GetType().GetFields()
                                where typeof(IDataField).IsAssignableFrom(f.FieldType) select f;

            foreach (var df in allDataFields.ToArray()) {
                IDataField dfObj = df.GetValue(this) as IDataField;
                if (dfObj != null)
                    dfObj.Reboot();
            }
        }

        public virtual void OnInspector() {
        }

        /// <summary>
        /// Wraps the data source's XML in an element named by the caller, with CRLF line ends. A
        /// null source yields an empty string.
        /// </summary>
        protected string GetDataSourceXML(string name, DataSource dataSource) {
            if (dataSource == null) return "";

            StringBuilder output = new StringBuilder();

            Debug.Log("GetDataSourceXML");

            output.AppendFormat("<{0}>\r\n", name);
            output.AppendLine(dataSource.ToXML());
            output.AppendFormat("</{0}>\r\n", name);

            return output.ToString();
        }

        /// <summary>
        /// IsStyleNameValid always returns true here, so an element reports no error unless a
        /// subclass overrides one of these methods.
        /// </summary>
        public virtual bool HasErrors() {
            return !IsStyleNameValid();
        }

        /// <summary>
        /// Searches the whole subtree depth-first and stops at the first child in error or with an
        /// erroneous descendant.
        /// </summary>
        public virtual bool ChildHasErrors() {
            for (int i = 0; i < this.Children.Count; i++) {
                if (this.Children[i].HasErrors() || this.Children[i].ChildHasErrors()) {
                    return true;
                }
            }

            return false;
        }

        public virtual string GetErrorMessage() {
            if (!IsStyleNameValid()) {
                return "Invalid Style Name";
            }

            return "";
        }

        public virtual bool IsStyleNameValid() {
            return true;
        }

        public virtual void Clear() {
            _variables.Clear();
            _children.Clear();
        }

        /// <summary>
        /// Runs only on Repaint, because outside Repaint GUILayoutUtility.GetLastRect does not
        /// return the real rectangle. Code elements never record one. The parent must be captured
        /// earlier in the same Repaint, because its display offset is read here.
        /// </summary>
        public virtual void captureLastRect() {
            if (ElementGroup == ElementGroups.GroupTypes.CODE) return;

            if (UnityEngine.Event.current.type == UnityEngine.EventType.Repaint) {
                if (this.PositionType == XGUI.ElementPositionType.Automatic) {
                    _LastDisplayRect = GUILayoutUtility.GetLastRect();
                    _IsLastRectSet = true;
                }
                else {
                    _LastDisplayRect = new Rect(this.Position, this.Size);
                    _IsLastRectSet = true;
                }

                // calc content
                if (_parent != null) {
                    XGUIElement parent = (XGUIElement)_parent;

                    _LastRealDisplayRect = _LastDisplayRect;
                    // Example: a clip region at (100, 50) with InnerOffset (0, 30) under an offset
                    // of zero gives its children an offset of (100, 20). A child last drawn at
                    // (10, 40) then has a real rectangle at (110, 60).
                    _LastRealDisplayRect.position += parent._LastDisplayOffset;

                    if (this.IsClipRegion) {
                        // IsClipRegion returning true requires the class to implement
                        // IClipElement, or this cast throws.
                        var clipElement = (IClipElement)this;

                        _LastDisplayOffset = parent._LastDisplayOffset +
                                             _LastDisplayRect.position -
                                             clipElement.InnerOffset;
                    }
                    else {
                        _LastDisplayOffset = parent._LastDisplayOffset;
                    }
                }
                else {
                    _LastRealDisplayRect = _LastDisplayRect;

                    if (this.IsClipRegion) {
                        var clipElement = (IClipElement)this;

                        _LastDisplayOffset = _LastDisplayRect.position- clipElement.InnerOffset;
                    }
                    else {
                        _LastDisplayOffset = Vector2.zero;
                    }
                }
            }
        }

        /// <summary>
        /// Tests the rectangle in the enclosing group's space, while ContainsRealPosition tests the
        /// offset-adjusted one.
        /// </summary>
        public bool ContainsPosition(Vector2 targetPosition) {
            if (!_IsLastRectSet) return false;
            return _LastDisplayRect.Contains(targetPosition);
        }

        public bool ContainsRealPosition(Vector2 targetPosition) {
            if (!_IsLastRectSet) return false;
            return _LastRealDisplayRect.Contains(targetPosition);
        }

        /// <summary>
        /// Children are searched from last to first, so the last drawn element, the one on top,
        /// wins. Code elements are searched through even without a rectangle but never return
        /// themselves. A disabled element hides its whole subtree.
        /// </summary>
        public virtual XGUIElement FindTopPositionContainer(Vector2 position) {
            if (!Enabled) return null;

            XGUIElement container = null;

            if (ContainsRealPosition(position) || ElementGroup == ElementGroups.GroupTypes.CODE) {
                for (int i = this.Children.Count - 1; i >=0 ; i--) {
                    container = this.Children[i].FindTopPositionContainer(position);
                    if (container != null) return container;
                }

                if (this.ElementGroup != ElementGroups.GroupTypes.CODE)
                    return this;
            }

            return container;
        }

        public virtual void createCanvasElement(Vector2 offset, GameObject parent) {
        }

        /// <summary>
        /// Converts the IMGUI rectangle (top-left origin, y down) to a top-left anchored
        /// RectTransform (y up) relative to offset. Example: a rectangle at (30, 40) with offset
        /// (10, -5) gives anchoredPosition (20, -35), and the method returns (30, -40). The target
        /// must have a RectTransform.
        /// </summary>
        public virtual Vector2 setBaseCanvasData(Vector2 offset, UnityEngine.GameObject target) {
            target.name = this.Name;

            var rt = target.GetComponent<RectTransform>();
            rt.anchorMin = new Vector2(0, 1);
            rt.anchorMax = new Vector2(0, 1);
            rt.pivot = new Vector2(0, 1);
            rt.sizeDelta = new Vector2(_LastDisplayRect.size.x, _LastDisplayRect.size.y);
            rt.anchoredPosition = new Vector2(_LastDisplayRect.position.x, -_LastDisplayRect.position.y) - offset;

            return rt.anchoredPosition + offset;
        }

        public virtual void SetCanvasText(GameObject go, string text) {
            UnityEngine.UI.Text txtComp = go.GetComponentInChildren<UnityEngine.UI.Text>();

            if (txtComp == null) return;

            txtComp.text = text;

            // Style settings are copied only when a style name is set and the skin returns a
            // style. Otherwise just the text is set.
            var targetStyleName = MyStyleName;

            if (!string.IsNullOrEmpty(targetStyleName)) {
                var targetStyle = this.Layout.Skin.GetStyle(targetStyleName);

                if (targetStyle != null) {
                    txtComp.color = targetStyle.normal.textColor;
                    txtComp.alignment = targetStyle.alignment;
                    if (targetStyle.font != null)
                        txtComp.font = targetStyle.font;

                    txtComp.fontSize = targetStyle.fontSize;
                    txtComp.fontStyle = targetStyle.fontStyle;
                    txtComp.lineSpacing = targetStyle.lineHeight;
                    // Word wrap maps to horizontal wrap with vertical overflow. No wrap maps to
                    // horizontal overflow with vertical truncation.
                    txtComp.horizontalOverflow = targetStyle.wordWrap ? HorizontalWrapMode.Wrap : HorizontalWrapMode.Overflow;
                    txtComp.verticalOverflow = targetStyle.wordWrap ? VerticalWrapMode.Overflow : VerticalWrapMode.Truncate;

                    // Left and top padding move the text right and down. Right and bottom padding
                    // shrink it relative to the parent's sizeDelta.
                    txtComp.rectTransform.anchoredPosition += new Vector2(targetStyle.padding.left, -targetStyle.padding.top);
                    txtComp.rectTransform.sizeDelta = go.GetComponent<RectTransform>().sizeDelta - new Vector2(targetStyle.padding.right, targetStyle.padding.bottom);
                }
            }
        }

        public virtual void SetCanvasImageFromStyle(GameObject go) {
            UnityEngine.UI.Image imgComp = go.GetComponent<UnityEngine.UI.Image>();

            if (imgComp == null) return;

            var targetStyleName = MyStyleName;

            if (!string.IsNullOrEmpty(targetStyleName)) {
                var targetStyle = this.Layout.Skin.GetStyle(targetStyleName);

                if (targetStyle != null) {
                    if (targetStyle.normal.background != null) {
                        var background = targetStyle.normal.background;

                        if (background != null) {
                            // A new sprite is made from the style's background on every call. Its
                            // border is taken from the style in Sprite order (left, bottom, right,
                            // top), with a centered pivot and 10 pixels per unit.
                            Sprite spr = Sprite.Create(background, new Rect(0, 0, background.width, background.height), new Vector2(0.5f, 0.5f), 10f, 1, SpriteMeshType.FullRect, new Vector4(targetStyle.border.left, targetStyle.border.bottom, targetStyle.border.right, targetStyle.border.top));
    
                            Debug.Log(spr.border.x);

                            // The sliced image type keeps those borders unscaled while the center
                            // stretches to the element's size.
                            imgComp.type = UnityEngine.UI.Image.Type.Sliced;
                            imgComp.sprite = spr;
                            if (imgComp.hasBorder)
                                Debug.Log(imgComp.sprite.border.x);
                        }
                    }
                }
            }
        }
    }
}
