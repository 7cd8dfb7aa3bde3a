/*
 * Holds an editable GUI layout: a tree of XGUIElement nodes with roots in Children, a flat
 * allChildren list of every created element and function block, a separate function list, and an
 * XProjectSettings record. Elements enter through the Add methods or createElementFromXMLNode,
 * which take name suffixes from the shared elementCount counter, set Layout and Parent, and raise
 * OnAltered and OnElementAdded. Display walks the roots and applies colors and rotation per
 * element. The project round-trips as XML: ToXML writes settings, variables, elements and methods
 * in that order. Unity serialization stores that string in serializedData before saving and
 * rebuilds the tree from it after loading.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using IOP = System.IO.Path;
using CyraVia.SoldeVik.Utilities;

namespace CyraVia.SoldeVik
{

    /// <summary>
    /// Unity keeps only the settings, the element counter and serializedData; the element tree,
    /// function list and active element are NonSerialized and rebuilt from the XML string in
    /// OnAfterDeserialize.
    /// </summary>
    [System.Serializable]
    public class XProject : Element, IProject, ISerializationCallbackReceiver
    {
        #region Properties

        /// <summary>
        /// The serialized XML data of this project. Used to save and deserialize.
        /// </summary>
        [SerializeField]
        public string serializedData="";


        // these events are useful for updating the UI
        public event ProjectEventDelegate OnDestroy;
        /// <summary>
        /// Raised twice per node while loading from XML (once by AddUIElementAsChild and once by
        /// createElementFromXMLNode), plus once at the end of LoadFromXML.
        /// </summary>
        public event ProjectEventDelegate OnAltered;

        public event ProjectEventDelegate OnBeforeSave;
        public event ProjectEventDelegate OnAfterSave;

        public event ProjectElementEventDelegate OnElementAltered;
        public event ProjectElementEventDelegate OnElementAdded;
        public event ProjectElementEventDelegate OnElementDeleted;

        public event ProjectFunctionEventDelegate OnFunctionAdded;
        public event ProjectFunctionEventDelegate OnFunctionDestroyed;

        public event ProjectVariableEventDelegate OnVariableAdded;
        public event ProjectVariableEventDelegate OnVariableDestroyed;

        /// <summary>
        /// Every element and function block registered with this project at any depth;
        /// RebootChildren, the name checks and Clear iterate it, while Children holds only root
        /// entries.
        /// </summary>
        [NonSerialized]
        public List<XGUIElement> allChildren=new List<XGUIElement>();

        /// <summary>
        /// Serialized so numbering continues across reloads; the element Add, duplicate and paste
        /// methods increment it, but AddFunction does not.
        /// </summary>
        [SerializeField]
        protected int elementCount = 0;

        /// <summary>
        /// Function blocks live here and in allChildren but never in Children, so ToXML writes them
        /// under methods rather than elements.
        /// </summary>
        [NonSerialized]
        public List<FunctionBlock> _FunctionBlocks = new List<FunctionBlock>();


        [NonSerialized]
        private GUISkin _Skin;
        /// <summary>
        /// Loads lazily on first access; if FindSkinByName yields null, _Skin stays null and the
        /// lookup runs again on the next access.
        /// </summary>
        public GUISkin Skin
        {
            get
            {   if (_Skin==null)    LoadGUISkin();
                return _Skin;
            }
        }

        [NonSerialized]
        public XGUIElement _ActiveGUIElement = null;
        /// <summary>
        /// Decides where AddUIElement places new elements, and removeElementFromUI clears it when
        /// that element is removed.
        /// </summary>
        public XGUIElement ActiveGUIElement { get { return _ActiveGUIElement; } set { _ActiveGUIElement = value; } }

        public List<XGUIElement> AllChildren { get { return allChildren; } }
        [SerializeField]
        private XProjectSettings _Settings = null;
        /// <summary>
        /// Assigning settings also copies their name into the project name, so a null value throws
        /// when Name is read.
        /// </summary>
        public XProjectSettings Settings { get { return _Settings; } set { _Settings = value; _name = _Settings.Name; } }

        public string SerializedData { get { return serializedData; } set { serializedData = value; } }
        public List<FunctionBlock> Functions { get { return _FunctionBlocks; } set { _FunctionBlocks = value; } }
        #endregion

        #region Constructors
        /// <summary>
        /// Each constructor registers the project with XGUI, and Destroy is the call that
        /// unregisters it.
        /// </summary>
        public XProject()
        {
            Name = "New Layout";
            _Settings = new XProjectSettings();
            XGUI.RegisterLoadedProject(this);
            Debug.Log("Creating New Project");
        }
        
        public XProject(XProjectSettings settings)
        {
            Name = settings.Name;
            _Settings = settings;
            XGUI.RegisterLoadedProject(this );
        }
        #endregion

        #region Lifecycle methods
        public virtual void Initialize()
        {
        
        }

        /// <summary>
        /// Unregisters from XGUI, then breaks parent and child links through Clear; no events are
        /// raised.
        /// </summary>
        public void Destroy()
        {
            XGUI.UnregisterLoadedProject(this);
            Clear();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Pre-increments, so a fresh project hands out 1 first; it shares elementCount with the
        /// naming in the Add methods, so ids and name suffixes advance together.
        /// </summary>
        public virtual int GetNextElementID()
        {
            elementCount++;
            return elementCount;
        }

        public virtual void LoadGUISkin()
        {
            _Skin = XGUIUtilities.FindSkinByName(Settings.BaseSkinName);
        }

        /// <summary>
        /// Displays the elements in this project.
        /// </summary>
        /// <param name="editMode">True to display them with editor functionality</param>
        public virtual void Display(bool editMode = false )
        {
            // The project skin is set before any element draws, so every element in this pass uses
            // it unless it changes GUI.skin itself.
            GUI.skin = Skin;

            for ( int i = 0; i < Children.Count; i++)
            {
                XGUIElement element = Children[i];
                DisplayElement(element, editMode);
            }
        }

        /// <summary>
        /// Displays a single element. Necesarry because of the possiblity of groups and what not.
        /// </summary>
        public virtual void DisplayElement (XGUIElement element, bool editMode = false )
        {
            // Nothing below runs for a disabled element, so its last rect is not captured either.
            if (element.Enabled == false) return;

            // The global colors are saved so an element's overrides last only while it draws;
            // without the restore below they would carry into every element drawn after it.
            var _originalBGColor = GUI.backgroundColor;
            var _originalContentColor = GUI.contentColor;

            if (element.UseBGColor)
                GUI.backgroundColor = element.BackgroundColor;
            if (element.UseContentColor)
                GUI.contentColor = element.ContentColor;


            bool rotated = false;
            // The pivot is the element's center; for Position (100,50) and Size (40,20) it is
            // (120,60).
            if (element.RotationAmount != 0)
            {
                GUIUtility.RotateAroundPivot(element.RotationAmount, element.Position + element.Size / 2);
                rotated = true;
            }

            element.Display(editMode);

            // RotateAroundPivot changes GUI.matrix cumulatively, so the inverse rotation is needed
            // before the next element draws.
            if (rotated)
                GUIUtility.RotateAroundPivot(-element.RotationAmount,  element.Position + element.Size / 2);

            // The rect is captured after rotation is undone and before the edit-mode outline is
            // drawn.
            element.captureLastRect();
            
            if (editMode)
                element.DrawDisplayRect();

            #region Reset Colors after preview
            if (element.UseBGColor)
                GUI.backgroundColor = _originalBGColor;
            if (element.UseContentColor)
                GUI.contentColor = _originalContentColor;
            #endregion
        }

        /// <summary>
        /// Routes each child back through DisplayElement so children get the same enabled check,
        /// color overrides and rotation as roots.
        /// </summary>
        public virtual void DisplayElementChildren ( XGUIElement element, bool editMode = false )
        {
            for (int i = 0; i < element.Children.Count; i++)
            {
                DisplayElement(element.Children[i], editMode);
            }
        }

        /// <summary>
        /// Attaches an existing element at root level, makes it active and renames it from the
        /// counter; with ElementName Button and elementCount 4 before the call, the name becomes
        /// Button_5.
        /// </summary>
        public virtual void AddElement(XGUIElement element)
        {
            elementCount++;
            element.Layout = this;
            allChildren.Add(element);
            Children.Add(element);
            _ActiveGUIElement = element;
            element.Name = element.ElementName + "_" + elementCount;
            if (OnAltered != null) OnAltered();
            if (OnElementAdded != null) OnElementAdded(element);
        }

        /// <summary>
        /// Same as AddElement, except that the parent link is made by targetElement.AddChild
        /// instead of by adding to Children.
        /// </summary>
        public virtual void AddElementToChild(XGUIElement element, XGUIElement targetElement)
        {
            elementCount++;
            element.Layout = this;
            allChildren.Add(element);
            targetElement.AddChild(element);
            _ActiveGUIElement = element;
            element.Name = element.ElementName + "_" + elementCount;
            if (OnAltered != null) OnAltered();
            if (OnElementAdded != null) OnElementAdded(element);
        }

        /// <summary>
        /// Places a new element relative to the active one: at the root when none is active; inside
        /// the active element if it allows children; otherwise beside it in its parent when that
        /// parent allows children, else at the root. In every branch the new element becomes
        /// active.
        /// </summary>
        public virtual XGUIElement AddUIElement(Type type)
        {
            elementCount++;
            // The type must derive from XGUIElement; otherwise the cast yields null and the next
            // line throws.
            XGUIElement uiElement = Activator.CreateInstance(type) as XGUIElement;
            uiElement.Layout = this;
            uiElement.Name = uiElement.ElementName + "_" + elementCount;
            allChildren.Add(uiElement);
            
            // if the current element is null? then chances are its a function
            if (_ActiveGUIElement == null)
            {
                Children.Add(uiElement);
                // With no active element, as after a removal or a fresh load, the new element goes
                // to the root.
                _ActiveGUIElement = uiElement;
                if (OnAltered != null) OnAltered();
                if (OnElementAdded != null) OnElementAdded(uiElement);
                return uiElement;
            }

            // if this active element is a container, it goes here.
            if (_ActiveGUIElement.AllowChildren)
            {
                uiElement.Parent = _ActiveGUIElement;
                _ActiveGUIElement.Children.Add(uiElement);
                // Marks the container expanded in the editor so the new child shows.
                _ActiveGUIElement.DisplayChildrenInEditor = true;
                _ActiveGUIElement = uiElement;
                if (OnAltered != null) OnAltered();
                if (OnElementAdded != null) OnElementAdded(uiElement);
                return uiElement;
            }
            else // if it doesnt allow children, its generally not a layout element, so add it to the parent
            {
                // if it doesnt have a parent it goes into the hierarchy
                if (_ActiveGUIElement.Parent == null)
                {
                    Children.Add(uiElement);
                    _ActiveGUIElement = uiElement;
                }
                else // if it has a parent, its put in that parent
                {
                    // but the parent must first be a container
                    if (_ActiveGUIElement.ParentAs<XGUIElement>().AllowChildren)
                    {
                        // The sibling goes into the active element's parent, and that parent is
                        // marked expanded in the editor.
                        _ActiveGUIElement.Parent.Children.Add(uiElement);
                        uiElement.Parent = _ActiveGUIElement.Parent;
                        _ActiveGUIElement.ParentAs<XGUIElement>().DisplayChildrenInEditor = true;
                        _ActiveGUIElement = uiElement;
                    }
                    else
                    {
                        // or it goes into the hierarchy if the parent is not a container
                        Children.Add(uiElement);
                        _ActiveGUIElement = uiElement;
                    }
                }
            }

            // run these to give notification of changes
            if (OnAltered != null) OnAltered();
            if (OnElementAdded != null) OnElementAdded(uiElement);
            return uiElement;
        }

        /// <summary>
        /// The targetElement parameter is reassigned locally only, so the active element is left unchanged.
        /// </summary>
        public virtual XGUIElement AddElementToChild(Type type, XGUIElement targetElement)
        {
            elementCount++;
            XGUIElement uiElement = Activator.CreateInstance(type) as XGUIElement;
            uiElement.Layout = this;
            uiElement.Name = uiElement.ElementName + "_" + elementCount;
            allChildren.Add(uiElement);

            // targetElement must be non-null; the new element is nested under it without checking
            // AllowChildren.
            uiElement.Parent = targetElement;
            targetElement.Children.Add(uiElement);
            targetElement.DisplayChildrenInEditor = true;
            targetElement = uiElement;

            if (OnAltered != null) OnAltered();
            if (OnElementAdded != null) OnElementAdded(uiElement);
            return uiElement;
        }

        /// <summary>
        /// The block keeps the given name with no counter suffix, and no OnFunctionAdded or
        /// OnElementAdded event is raised.
        /// </summary>
        public virtual FunctionBlock AddFunction(string functionName)
        {
            FunctionBlock fb = new FunctionBlock();
            fb.Layout = this;
            fb.Name = functionName;
            Functions.Add(fb);
            
            allChildren.Add(fb);

            return fb;
        }

        /// <summary>
        /// Used by createElementFromXMLNode for every node read from XML. A FunctionBlock type goes
        /// only into the function list and ignores parent; any other type goes under parent, or to
        /// the root when parent is null.
        /// </summary>
        public virtual XGUIElement AddUIElementAsChild(Type elementType, IElement parent)
        {
            elementCount++;
            XGUIElement uiElement = Activator.CreateInstance(elementType) as XGUIElement;
            uiElement.Layout = this;
            uiElement.Name = uiElement.ElementName + "_" + elementCount;
            allChildren.Add(uiElement);

            // if its a function block it goes into its own list only. no hierarchy.
            if (elementType == typeof(FunctionBlock))
            {
                _FunctionBlocks.Add((FunctionBlock)uiElement);
            }
            else
            { 
                // The root branch raises its own events and returns early, so the events fire once
                // on either path.
                if (parent == null)
                {
                    Children.Add(uiElement);
                    if (OnAltered != null) OnAltered();
                    if (OnElementAdded != null) OnElementAdded(uiElement);
                    return uiElement;
                }

                parent.Children.Add(uiElement);
                uiElement.Parent = parent;   
            }

            if (OnAltered != null) OnAltered();
            if (OnElementAdded != null) OnElementAdded(uiElement);

            return uiElement;
        }

        /// <summary>
        /// Iterates backward because each removal can take the entry out of this same list, as when
        /// a parent's Children list is passed in; a forward loop would skip entries.
        /// </summary>
        public virtual void removeElementsFromUI (List<XGUIElement> elements)
        {
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                removeElementFromUI(elements[i]);
            }
            elements.Clear();
        }

        /// <summary>
        /// OnAltered is raised once per removed element, so deleting a node with three descendants
        /// raises it four times.
        /// </summary>
        public virtual void removeElementFromUI (XGUIElement element)
        {
            // alert the UI, first, because the element still has references to its layout and data so it can
            // be saved correctly.
            if (OnElementDeleted != null) OnElementDeleted(element);

            // remove children
            if (element.Children.Count > 0)
                removeElementsFromUI(element.Children);

            // remove from parent
            if (element.Parent != null)
                element.Parent.Children.Remove(element);
        
            // remove from heirarchy elements
            if (Children.Contains(element))
                Children.Remove(element);

            // remove from all children list
            if (allChildren.Contains(element)) allChildren.Remove(element);

            // Exact type comparison, so a subclass of FunctionBlock is not removed from the
            // function list here.
            if (element.GetType() == typeof(FunctionBlock))
            {
                FunctionBlock block = (FunctionBlock)element;
                // Uses the element's own Layout, which is this project when the element was added
                // through these methods.
                if (element.Layout.Functions.Contains(block))
                    element.Layout.Functions.Remove(block);
            }
        
            // reset active for deletion
            if (_ActiveGUIElement == element)
                _ActiveGUIElement = null;

            // destroy it afterwards
            element.Clear();

            // alert the ui
            if (OnAltered != null) OnAltered();
        }

        /// <summary>
        /// Clones through an XML round trip with rebootNow set, placing the copy under the
        /// original's parent, or at the root when it has none. The counter rises once here and once
        /// per created node before the suffix is read; with elementCount 10 and an item without
        /// children, the suffix reads (Clone 12).
        /// </summary>
        public virtual void DuplicateElement(XGUIElement item)
        {
            if (item == null ) return;
            
            // weird way to do this, but automatically sets child id stuff to the new object too
            string xmlStr = item.ToXML();

            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(xmlStr);
            XmlNode node = doc.DocumentElement;
            elementCount++;
            var newElement = createElementFromXMLNode(node, item.Parent, true) as XGUIElement;
            newElement.Name += "(Clone " + elementCount + ")";

            if (OnAltered != null) OnAltered();
            if (OnElementAdded != null) OnElementAdded(newElement);
        }

        /// <summary>
        /// Builds the pasted tree under item, or at the root when item is null; the document root
        /// must be an element node with a type attribute, and malformed XML throws from LoadXml.
        /// </summary>
        public virtual void PasteXMLToNode( string xml, XGUIElement item)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            XmlNode node = doc.DocumentElement;
            elementCount++;
            var newElement = createElementFromXMLNode(node, item, true) as XGUIElement;
            newElement.Name += "(Clone " + elementCount + ")";

            if (OnAltered != null) OnAltered();
            if (OnElementAdded != null) OnElementAdded(newElement);
        }
        #endregion
        
        #region Element Serialization
        
        /// <summary>
        /// Serializes this project to xml.
        /// </summary>
        /// <returns>An xml formatted string of this project</returns>
        public virtual string ToXML()
        {
            // Each root and each function block writes its own subtree, so nested elements appear
            // only inside their root's output; the section order matches the paths the loaders
            // select.
            StringBuilder sb = new StringBuilder();

            // Version is written as 0.9.
            sb.AppendFormat("<project versionMajor=\"{0}\" versionMinor=\"{1}\" >\r\n", XGUI.VERSION_MAJOR, XGUI.VERSION_MINOR);
            sb.AppendLine(_Settings.ToXML());
            sb.AppendLine(GetVariablesXML());
            sb.AppendLine("<elements>");
            for (int i = 0; i < Children.Count; i++)
            {
                sb.Append(Children[i].ToXML());               
            }
            sb.AppendLine("</elements>");
            sb.AppendLine("<methods>");
            for (int i = 0; i < _FunctionBlocks.Count; i++)
            {
                sb.Append(_FunctionBlocks[i].ToXML());
            }
            sb.AppendLine("</methods>");
            sb.AppendLine("</project>");

            return sb.ToString();
        }

        
        /// <summary>
        /// Loads this project from xml string.
        /// </summary>
        /// <param name="xmlStr">An xml formatted string of a project</param>
        public virtual void LoadFromXML(string xmlStr)
        {
            // Appends to the current tree rather than replacing it, which is why
            // OnAfterDeserialize empties the lists first; settings are updated in place and the
            // name is copied from them.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
          
            try
            {
                doc.LoadXml(xmlStr);
            }
            catch 
            {
                Debug.Log(xmlStr);
            }

            // A missing project root only logs and returns, while a missing settings node below
            // throws, so settings are required.
            XmlNode node = doc.SelectSingleNode("project");
            if (node == null)
            {
                Debug.Log("Unable to load project. No 'project' element.");
                return;
            }

            int major = XMLUtilities.ReadAttribute<int>(node, "versionMajor", 0);
            int minor = XMLUtilities.ReadAttribute<int>(node, "versionMinor", 0);

            XmlNode settingsNode = doc.SelectSingleNode("project/settings");
            if (settingsNode == null)
            {
                throw new Exception("Attempt to load layout without a settings entry.");
            }

            _Settings.FromXMLNode(settingsNode);
            _name = Settings.Name;

            XmlNode variablesNode = doc.SelectSingleNode("project/variables");
            if (variablesNode != null)
            {
                LoadVariablesFromXMLNode(this, variablesNode);
            }

            // Roots load before function blocks, in the order ToXML writes them; both pass a null
            // parent, so each goes to the root or to the function list.
            XmlNodeList nodes = doc.SelectNodes("project/elements/element");
            foreach (XmlNode elementNode in nodes)
            {
                createElementFromXMLNode(elementNode, null);
            }

            XmlNodeList methodNodes = doc.SelectNodes("project/methods/element");
            foreach (XmlNode methodNode in methodNodes)
            {
                createElementFromXMLNode(methodNode, null);
            }


            // alert the ui that we are done adding elements
            if (OnAltered != null) OnAltered();
        }
        
        /// <summary>
        /// Recursively rebuilds one node and its subtree: type plus optional groupType (default
        /// GUI) select the class from ElementTable, AddUIElementAsChild creates and attaches it,
        /// FromXML fills it, and each children/element node recurses with the new element as
        /// parent. An unknown type logs and returns null, skipping its subtree. The load paths
        /// leave rebootNow false because they reboot everything at the end.
        /// </summary>
        public XGUIElement createElementFromXMLNode(System.Xml.XmlNode node, IElement parent, bool rebootNow = false)
        {
            // A node without a type attribute throws here, and a groupType that is not a
            // GroupTypes name throws from Enum.Parse.
            string type = node.Attributes["type"].Value;
            ElementGroups.GroupTypes groupType = node.Attributes["groupType"] != null ?
                            (ElementGroups.GroupTypes)Enum.Parse(typeof( ElementGroups.GroupTypes), 
                                                                   node.Attributes["groupType"].Value) :
                                                                   ElementGroups.GroupTypes.GUI;
            Type uiElementType = ElementTable.GetElementTypeByName( type, groupType );
            if (uiElementType == null)
            {
                Debug.Log("CreateElementFromXMLNode: invalid element type '"+type+"' : '" + groupType + "'");
                return null;
            }
            
            XGUIElement uiElement = AddUIElementAsChild( uiElementType, parent );
            uiElement.FromXML(node);

            if (rebootNow) uiElement.Reboot();

            XmlNodeList children = node.SelectNodes("children/element");
            if (children != null)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    createElementFromXMLNode(children[i], uiElement, rebootNow);
                }
            }

            if (OnAltered != null) OnAltered();
            if (OnElementAdded != null) OnElementAdded(uiElement);

            return uiElement;
        }


        #endregion

        #region Serialization Callbacks
        /// <summary>
        /// Called by Unity before serializing, so serializedData holds the XML of the current tree
        /// when the asset is written.
        /// </summary>
        public void OnBeforeSerialize()
        {
            serializedData = ToXML();
        }
        #endregion

        /// <summary>
        /// Creates a new GameObject with a screen-space overlay Canvas and asks each root element
        /// to build its canvas counterpart under it, starting at offset zero.
        /// </summary>
        public virtual void GenerateToCanvas()
        {
            GameObject obj = new GameObject();
            Canvas c = obj.AddComponent<Canvas>();
            var tran = c.GetComponent<RectTransform>();

            c.renderMode = RenderMode.ScreenSpaceOverlay;

            for (int i=0; i< _children.Count; i++)
            {
                _children[i].createCanvasElement(Vector2.zero, c.gameObject);
            }
        }

        #region Load/Save Methods

        /// <summary>
        /// Resets every runtime list and the active element, then rebuilds from serializedData and
        /// reboots all nodes; the data serializers and deserializers are registered first so they
        /// are in place before any FromXML runs. Emptying serializedData afterward means the XML
        /// exists only between OnBeforeSerialize and the next deserialize.
        /// </summary>
        public void OnAfterDeserialize()
        {
            XGUI.RegisterDataDeserializers();
            XGUI.RegisterDataSerializers();        
            allChildren.Clear();
            if (Children == null) Children = new List<XGUIElement>();
            Children.Clear();
            if (_variables == null) _variables = new List<ControlVariable>();
            _variables.Clear();
            _FunctionBlocks.Clear();
            _ActiveGUIElement = null;
            LoadFromXML(serializedData);
            RebootChildren();
            serializedData = "";
        }

        /// <summary>
        /// Reboots settings first, then every entry of allChildren in the order it was added,
        /// including nested elements and function blocks.
        /// </summary>
        public void RebootChildren()
        {
            _Settings.Reboot();
            for (int i = 0;i<allChildren.Count;i++)
            {
                allChildren[i].Reboot();
            }
        }
       
        /// <summary>
        /// Clears all the internal elements, shutting down the internal system.
        /// </summary>
        public void Clear()
        {
            // Links are broken for every registered element, not just roots; _FunctionBlocks and
            // the variables list are left as they are.
            if (allChildren != null)
            {
                for (int i = 0; i < allChildren.Count; i++)
                {
                    if (allChildren[i] != null)
                    {
                        allChildren[i].Parent = null;
                        allChildren[i].Children.Clear();
                    }
                }
                allChildren.Clear();
            }
            Children.Clear();
        }



        /// <summary>
        /// Saves this layout into its folder in the parent folder, overwriting the current.
        /// </summary>
        public void Save()
        {
            // The folders are created before the SaveFile check, so they exist even when the
            // method then throws.
            XGUIUtilities.CreateLayoutFolderStructure(Settings);

            if (Settings.SaveFile == "" || Settings.SaveFile == null)
            {
                throw (new Exception("XGUILayout: Save: Settings.SaveFile is null or empty."));
            }
            
            // Writes to SaveFile, in the folder CreateLayoutFolderStructure made.
            string path = Settings.SaveFile;
            // Overwrites any existing file with UTF-8 text.
            System.IO.File.WriteAllText(path, ToXML(), System.Text.Encoding.UTF8);
        }


        /// <summary>
        /// Creates a new layout from a file.
        /// </summary>
        public static IProject LoadProject(string path)
        {
            // After building the project, SaveFile is pointed at the path just read, overriding
            // the stored attribute, so a later Save writes back to that file.
            string xml = System.IO.File.ReadAllText(path);
            IProject layout = LoadProjectFromXML(xml);
            layout.Settings.SaveFile = path;
            return layout;
        }

        /// <summary>
        /// Unlike LoadFromXML, this builds a new project through the settings' type controller, so
        /// the result can be a subclass, and a parse failure is logged and then rethrown. A missing
        /// settings node reaches LoadFromXMLNode as null and fails there.
        /// </summary>
        public static IProject LoadProjectFromXML(string xmlStr)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            try
            {
                doc.LoadXml(xmlStr);
            }
            catch
            {
                Debug.Log(xmlStr);
                throw;
            }

            // load settings
            XmlNode settingsNode = doc.SelectSingleNode("project/settings");
            XProjectSettings settings = XProjectSettings.LoadFromXMLNode(settingsNode);

            IProject layout = CreateProject(settings);
            layout.Name = settings.Name;

            // load variables
            XmlNode variablesNode = doc.SelectSingleNode("project/variables");
            if (variablesNode != null)
            {
                layout.LoadVariablesFromXMLNode(layout, variablesNode);
            }

            // load elements
            XmlNodeList nodes = doc.SelectNodes("project/elements/element");
            foreach (XmlNode elementNode in nodes)
            {
                layout.createElementFromXMLNode(elementNode, null);
            }

            // load methods
            XmlNodeList methodNodes = doc.SelectNodes("project/methods/element");
            foreach (XmlNode methodNode in methodNodes)
            {
                layout.createElementFromXMLNode(methodNode, null);
            }

            layout.RebootChildren();
            return layout;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Exact, case-sensitive match across all elements and function blocks, whereas
        /// IsNameAvailable lowercases names and also checks variables.
        /// </summary>
        public bool IsElementNameUnique(string name)
        {
            for (int i = 0; i < allChildren.Count; i++)
            {
                if (allChildren[i].Name == name)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// ignore lets an element being renamed skip its own current name; a one-argument call
        /// binds to the overload above.
        /// </summary>
        public bool IsElementNameUnique(string name, XGUIElement ignore = null)
        {
            for (int i = 0; i < allChildren.Count; i++)
            {
                if (allChildren[i] == ignore) continue;
                if (allChildren[i].Name == name)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Case-insensitive: Foo is unavailable when a function, variable or element is named foo.
        /// Function blocks are checked twice because they are also in allChildren, which does not
        /// change the result.
        /// </summary>
        public bool IsNameAvailable(string name)
        {
            string lowerName = name.ToLower();
            for (int i = 0; i < _FunctionBlocks.Count; i++)
            {
                if (_FunctionBlocks[i].Name.ToLower() == lowerName) return false;
            }

            for (int i=0; i<_variables.Count; i++)
            {
                if ( _variables[i].Name.ToLower()== lowerName) return false;
            }

            for (int i = 0; i < allChildren.Count; i++)
            {
                if (allChildren[i].Name.ToLower() == lowerName) return false; 
            }

            return true;
        }

        public ControlVariable FindVariableInScope( Element fromElement, string variableName)
        {
            IElement obj = fromElement;
            ControlVariable result = null;
            while( obj != null && result == null)
            {
                result = fromElement.GetVariableByName(variableName);
                if (result != null) return result;

                obj = obj.Parent;
            }

            // When no element lookup finds the name, the project's own variables are searched
            // last.
            result = GetVariableByName(variableName);
          
            return result;
        }

        /// <summary>
        /// Returns the first block whose name matches exactly, case included, or null.
        /// </summary>
        public virtual FunctionBlock GetFunctionBlock(string methodName)
        {
            for (int i = 0; i < _FunctionBlocks.Count; i++)
            {
                if (_FunctionBlocks[i].Name == methodName)
                {
                    return _FunctionBlocks[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Executes only the first block with the exact name; an unknown name does nothing.
        /// </summary>
        public void RunFunction( string name)
        {
            for (int i = 0; i < _FunctionBlocks.Count; i++)
            {
                if (_FunctionBlocks[i].Name == name)
                {
                    _FunctionBlocks[i].Execute( false);
                    return;
                }
            }

        }

        /// <summary>
        /// Roots are searched from last to first, so where containers overlap, the one Display
        /// draws last, which appears on top, wins.
        /// </summary>
        public virtual XGUIElement FindTopPositionContainer(Vector2 position)
        {
            XGUIElement _target = null;
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                _target = Children[i].FindTopPositionContainer(position);
                if (_target != null) return _target;
            }

            return _target;
        }
        #endregion


        /// <summary>
        /// Delegates to the controller in the settings' type data, so the settings must carry type
        /// data, as those from LoadFromXMLNode do.
        /// </summary>
        public static IProject CreateProject(XProjectSettings settings)
        {
          
            return settings.TypeData.Controller.CreateProject( settings);
        }
    }


    /// <summary>
    /// Project-level options written as the settings node. Unity does not serialize the type data
    /// or the Properties dictionary, so those come back only through the XML path.
    /// </summary>
    [Serializable]
    public class XProjectSettings
    {
        [SerializeField]
        private string _Name = "";
        public string Name { get { return _Name; } set { _Name = value; } }

        private ProjectTypes.ProjectTypeData _ProjectTypeData;
        public ProjectTypes.ProjectTypeData TypeData { get { return _ProjectTypeData; } }

        [SerializeField]
        private string _ParentFolder = "Assets/XGUI/Layouts/";
        public string ParentFolder { get { return _ParentFolder; } set { _ParentFolder = value; } }

        [SerializeField]
        private string _SaveFile = "";
        public string SaveFile { get { return _SaveFile; } set { _SaveFile = value; } }

        [SerializeField]
        private string _MenuLink = "";
        /// <summary>
        /// FromXMLNode writes the backing field directly, so only values set through this property,
        /// including by LoadFromXMLNode, pass through SanitizeMenu.
        /// </summary>
        public string MenuLink { get { return _MenuLink; } set { _MenuLink = XGUIUtilities.SanitizeMenu(value); } }

        [SerializeField]
        private XGUI.GUISkinType _GUISkinType = XGUI.GUISkinType.UseExisting;
        public XGUI.GUISkinType GUISkinType { get { return _GUISkinType; } set { _GUISkinType = value; } }

        [SerializeField]
        private string _BaseSkinName = "XGUISkin";
        public string BaseSkinName { get { return _BaseSkinName; } set { _BaseSkinName = value; } }

        /// <summary>
        /// For Name "My Layout (2)" this yields My_Layout_2.
        /// </summary>
        public virtual string CodeName { get { return Name.Replace(" ", "_").Replace("(", "").Replace(")", ""); } }

        public Dictionary<string, string> Properties = new Dictionary<string, string>();

        [SerializeField]
        private string _TargetNamespace = "";
        public string TargetNamespace { get { return _TargetNamespace; } set { _TargetNamespace = value; } }


        /// <summary>
        /// These are names of types that will be pre-registered when the project is displayed in the UI menus.
        /// </summary>
        protected List<string> _DefaultTypes = new List<string>();
        public List<string> DefaultTypes { get { return _DefaultTypes; } }

        #region Constructors
        /// <summary>
        /// Reset overrides the field initializers, so a default instance gets ParentFolder Assets/,
        /// an empty skin name and skin type CreateNew.
        /// </summary>
        public XProjectSettings()
        {
            Reset();
        }

        /// <summary>
        /// This constructor skips Reset, so the field initializer defaults stay; it throws when the
        /// type has no registered type data.
        /// </summary>
        public XProjectSettings(Type type)
        {
            _ProjectTypeData = ProjectTypes.GetTypeDataForProjectType(type);
            if (_ProjectTypeData == null) throw new Exception("Here is the damn problem");
        }

        #endregion

        #region Methods
        public void Reset()
        {
            _Name = "";
            _ParentFolder = "Assets/";
            _SaveFile = "";
            _MenuLink = "";
            _GUISkinType = XGUI.GUISkinType.CreateNew;
            _BaseSkinName = "";
            _DefaultTypes.Clear();
        }


        /// <summary>
        /// A null Properties is first replaced with an empty dictionary, and a missing name gives
        /// an empty string rather than null.
        /// </summary>
        public string GetProperty(string name)
        {
            if (Properties == null) Properties = new Dictionary<string, string>();
            if (Properties.ContainsKey(name)) return Properties[name];
            return "";
        }

        /// <summary>
        /// The name is recorded only when it is not already listed, XGUI has no registration for it
        /// and FindType resolves it; the list stores the full type name while registration uses the
        /// short name.
        /// </summary>
        public void AddDefaultType ( string name)
        {
            if (_DefaultTypes.Contains(name)) return; // we already have it.

            if (XGUI.GetRegisteredType(name) != null) return; // somebody else registered it

            // finally, make sure it exists at all in the project first, if so, we will auto register it and add it.
            Type type = XGUI.FindType(name);
            if (type != null)
            {
                XGUI.RegisterType(type.Name, type);
                _DefaultTypes.Add(type.FullName);
            }
        }
        #endregion

        #region Xml Serialization methods
        
        /// <summary>
        /// ToXML and FromXMLNode address attributes by index, so reordering this array changes
        /// which value lands in which attribute.
        /// </summary>
        static readonly string[] attributeNames = new string[] { "name", "type", "parentFolder",
                                                        "saveFile", "skin", "menuLink" };
        /// <summary>
        /// The type attribute is left out when no type data is set, and reading such a node falls
        /// back to EditorWindow.
        /// </summary>
        public string ToXML()
        {
            XMLElementOutput element = new XMLElementOutput("settings", "");
            element.addAttribute(attributeNames[0], _Name);
            if (_ProjectTypeData != null) element.addAttribute(attributeNames[1], _ProjectTypeData.Name);
            element.addAttribute(attributeNames[2], _ParentFolder);
            element.addAttribute(attributeNames[3], _SaveFile);
            element.addAttribute(attributeNames[4], _BaseSkinName);
            element.addAttribute(attributeNames[5], _MenuLink);
            element.addAttribute("namespace", _TargetNamespace);

            foreach ( var property in Properties)
            {
                XMLElementOutput child = new XMLElementOutput("property", "");
            
                child.addAttribute("name", property.Key);
                child.EncodeToInnerText(property.Value);
                element.children.Add(child);
            }

            for (int i = 0; i < _DefaultTypes.Count; i++)
            {
                XMLElementOutput child = new XMLElementOutput("defaulttype", "");

                child.addAttribute("name", _DefaultTypes[i]);
                element.children.Add(child);
            }

            return element.ToString();
        }

        /// <summary>
        /// Updates this instance in place: attributes that are present overwrite fields, namespace
        /// resets to empty when absent, properties are merged by name with the last value winning,
        /// and default types are replaced.
        /// </summary>
        public void FromXMLNode(XmlNode node)
        {
            if (node.Name != "settings")
            {
                throw new Exception("XProjectSettings: FromXMLNode: node is not a settings element.");
            }

            if (node.Attributes == null)
            {
                throw new Exception("XProjectSettings: FromXMLNode: settings node has no attributes.");
            }

            if (node.Attributes[attributeNames[0]]!=null)
            {
                _Name = node.Attributes[attributeNames[0]].Value;
            }

            string typeStr = XMLUtilities.ReadAttribute<string>(node, "type", "EditorWindow");

            _ProjectTypeData = ProjectTypes.GetTypeData(typeStr);
            if (_ProjectTypeData == null)
            {
                throw new Exception("Unable to locate layout type...");
            }

            if (node.Attributes[attributeNames[2]]!=null)
                _ParentFolder = node.Attributes[attributeNames[2]].Value;

            if (node.Attributes[attributeNames[3]]!=null)
                _SaveFile = node.Attributes[attributeNames[3]].Value;

            if (node.Attributes[attributeNames[4]] != null)
            {
                _BaseSkinName = node.Attributes[attributeNames[4]].Value;
            }

            if (node.Attributes[attributeNames[5]] != null)
            {
                _MenuLink = node.Attributes[attributeNames[5]].Value;
            }

            _TargetNamespace = XMLUtilities.ReadAttribute<string>(node, "namespace", "");

            XmlNodeList propertyNodes = node.SelectNodes("property");
            foreach ( XmlNode propNode in propertyNodes)
            {
                if (propNode.Attributes != null)
                {
                    if (propNode.Attributes["name"] != null)
                    {
                        string name = propNode.Attributes["name"].Value;
                        string value = propNode.InnerText;
                        Properties[name] = value;
                    }
                }
            }

            _DefaultTypes.Clear();
            XmlNodeList typeNodes = node.SelectNodes("defaulttype");
            foreach (XmlNode typeNode in typeNodes)
            {
                if (typeNode.Attributes != null)
                {
                    if (typeNode.Attributes["name"] != null)
                    {
                        string typeName = typeNode.Attributes["name"].Value;
                        AddDefaultType(typeName);
                        Type t = XGUI.FindType(typeName);
                        if (t != null)
                        {
                            XGUI.RegisterType(t.Name, t);
                        }
                        
                    }
                }
            }
        }
        
        public void Reboot()
        {
        }

        // Load settings
        public static XProjectSettings LoadFromXMLNode(XmlNode node)
        {
            // Builds a new instance instead of filling one; every absent text attribute except
            // namespace falls back to New Project.
            if (node.Name != "settings")
            {
                throw (new Exception("XProjectSettings: FromXMLNode: node is not a settings element."));
            }

            if (node.Attributes == null)
            {
                throw (new Exception("XProjectSettings: FromXMLNode: settings node has no attributes."));
            }

           
            string typeStr = XMLUtilities.ReadAttribute<string>(node, "type", "EditorWindow");
            ProjectTypes.ProjectTypeData typeData = ProjectTypes.GetTypeData(typeStr);
            
            if (typeData == null)
            {
                throw (new Exception("Unable to locate layout type..."));
            }

            // The type is resolved first because the constructor needs it to look up the type data
            // again, and it throws if that lookup fails.
            XProjectSettings settings = new XProjectSettings(typeData.ProjectType);

            settings.Name = XMLUtilities.ReadAttribute<string>(node, "name", "New Project");

            settings.ParentFolder = XMLUtilities.ReadAttribute<string>(node, "parentFolder", "New Project");
            settings.SaveFile = XMLUtilities.ReadAttribute<string>(node, "saveFile", "New Project");
            settings.BaseSkinName = XMLUtilities.ReadAttribute<string>(node, "skin", "New Project");
            settings.MenuLink = XMLUtilities.ReadAttribute<string>(node, "menuLink", "New Project"); 
            
            settings.TargetNamespace = XMLUtilities.ReadAttribute<string>(node, "namespace", "");

            XmlNodeList propertyNodes = node.SelectNodes("property");
            foreach (XmlNode propNode in propertyNodes)
            {
                if (propNode.Attributes != null)
                {
                    if (propNode.Attributes["name"] != null)
                    {
                        string name = propNode.Attributes["name"].Value;
                        string value = propNode.InnerText;
                        // Dictionary.Add throws on a repeated property name, whereas FromXMLNode
                        // keeps the last value.
                        settings.Properties.Add(name, value);
                    }
                }
            }

            settings.DefaultTypes.Clear();
            XmlNodeList typeNodes = node.SelectNodes("defaulttype");
            foreach (XmlNode typeNode in typeNodes)
            {
                if (typeNode.Attributes != null)
                {
                    if (typeNode.Attributes["name"] != null)
                    {
                        string typeName = typeNode.Attributes["name"].Value;
                        settings.AddDefaultType(typeName);
                        Type t = XGUI.FindType(typeName);
                        if (t != null)
                        {
                            XGUI.RegisterType(t.Name, t);
                        }
                    }
                }
            }
            return settings;
        }   
        #endregion
    }



}
