using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
  /// <summary>
  /// Marked serializable, together with the enum, so Unity's serializer can handle this type;
  /// whether the System.Type field survives serialization is not settled by this code.
  /// </summary>
  [Serializable]
  public class WYSIWYG_DragData
  {
    /// <summary>
    /// Drag data types
    /// </summary>
    [Serializable]
    public enum DataTypes {
      /// <summary>
      /// None is the default value of the enum.
      /// </summary>
      None,
      UIElementType
    }

    /// <summary>
    /// Element type being dragged
    /// </summary>
    public Type ElementType;

    /// <summary>
    /// Ctor
    /// </summary>
    public WYSIWYG_DragData (System.Type typeData)
    {
      ElementType = typeData;
    }
  }
}
