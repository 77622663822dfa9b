/// <summary>
/// An item of a list whose items differ in look: ItemTemplateIndex picks the item's template.
/// </summary>
public class MultiBindItemsUi : EZData.Context
{
    public int ItemTemplateIndex { get; set; }
}
