/// <summary>
/// The game's scrollable area: the list controllers fill its content container and set its
/// content length.
/// </summary>
public class tk2dUIScrollableArea_Ext : tk2dUIScrollableArea {
}
