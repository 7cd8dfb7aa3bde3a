/*
 * Declares a contract exposing one read-only Vector2 inner offset.
 */
using UnityEngine;

namespace CyraVia.SoldeVik {
    public interface IClipElement {  
        Vector2 InnerOffset { get; }
    }
}
