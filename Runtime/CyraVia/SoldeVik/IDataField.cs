using System;
using System.Xml;

namespace CyraVia.SoldeVik {
    /// <summary>
    /// None means the field neither holds a literal value nor reads from a data source.
    /// </summary>
    public enum SourceType { Value, DataSource, None }

    /// <summary>
    /// A value slot on an element that either holds a literal value or is bound to separate get and
    /// set data sources.
    /// </summary>
    public interface IDataField {
        
        IElement Parent { get; set; }
        SourceType Source { get; set; }
        Type Type { get; }
        string Name { get; set; }
        DataSource DataSource_Get { get; set; }
        DataSource DataSource_Set { get; set; }
        string ExtraDataField { get; set; }
        /// <summary>
        /// Restricts which Source the field may take; one value is enough to force the binding
        /// kind.
        /// </summary>
        SourceType RequiredSourceType { get; set; }
      
        /// <summary>
        /// Should get/set be visible/used
        /// 
        /// Get should be disabled for things like onClick callbacks or any value we are sending
        /// rather than asking for.  If a data field is used for both get-set, then the engine will 
        /// choose which to call.
        /// </summary>
        bool UseSet { get; set; }
        bool UseGet { get; set; }
        /// <summary>
        /// Untyped access to the held value; the object passed in should match Type.
        /// </summary>
        object ObjValue();
        void SetObjValue(object value);
        string ToXML(string name);
        void FromXMLNode(IProject layout, XmlNode node);
        /// <summary>
        /// The name passed here becomes the XML tag name, so it has to match the name read back in
        /// FromXMLNode.
        /// </summary>
        XMLElementOutput GetElementOutput(string fieldName);
        /// <summary>
        /// Called after loading or pasting so the field can re-resolve its data sources.
        /// </summary>
        void Reboot();
        bool IsGetReady();
        string GetCodeValue();
        string SetCodeValue();

    }   
}
