namespace CyraVia.SoldeVik {
    /// <summary>
    /// Marker listed by every layout element; it has no members.
    /// </summary>
    public interface IGUIItem {
    }
}
