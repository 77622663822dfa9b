using EZData;

/// <summary>
/// A dialog's view model, shown as an item of the dialog list: ItemTemplateIndex picks the dialog's
/// prefab, IsTitleShow whether its title bar shows.
/// </summary>
public class BaseDialogUi : MultiBindItemsUi
{
    private readonly Property<bool> _privateIsTitleShowProperty = new Property<bool>(true);

    public Property<bool> IsTitleShowProperty
    {
        get { return _privateIsTitleShowProperty; }
    }

    public bool IsTitleShow
    {
        get { return IsTitleShowProperty.GetValue(); }
        set { IsTitleShowProperty.SetValue(value); }
    }
}
