using UnityEngine;

/// <summary>
/// Controls that implement this class can be sorted.
/// </summary>
public interface IOrderableControl {
    /// <summary>
    /// Sort key for the control; ordering direction is up to the caller.
    /// </summary>
    int GetOrder();
}
