// Stand-in for NData's NGUI bindings (the NData library is not here): the binding bases, the data
// contexts they resolve their paths against, and NguiUtils. A binding binds at Start (Unbind, Bind,
// OnChange) and again whenever the context above it is set.
using System.Collections.Generic;
using EZData;
using UnityEngine;

public static class NguiUtils
{
    /// <summary>"#N.Name" reaches the N-th data context up; any other path the nearest (0).</summary>
    public static int GetPathDepth(string path)
    {
        if (string.IsNullOrEmpty(path) || !path.StartsWith("#")) return 0;
        int dot = path.IndexOf('.');
        int depth;
        return int.TryParse(dot < 0 ? path.Substring(1) : path.Substring(1, dot - 1), out depth) ? depth : 0;
    }
}

public abstract class NguiDataContext : MonoBehaviour
{
    public abstract IContext GetContext();

    protected void UpdateBindings()
    {
        foreach (var binding in GetComponentsInChildren<NguiBaseBinding>())
            binding.UpdateBinding();
    }
}

public class NguiRootContext : NguiDataContext
{
    private IContext _context;

    /// <summary>What SetContext gave, else the MonoBehaviourContext on this object.</summary>
    public override IContext GetContext()
    {
        if (_context != null) return _context;
        return GetComponent<MonoBehaviourContext>();
    }

    public void SetContext(IContext context)
    {
        _context = context;
        UpdateBindings();
    }
}

public class NguiItemDataContext : NguiDataContext
{
    private IContext _context;

    public int Index { get; private set; }

    public bool Selected { get; private set; }

    public override IContext GetContext() { return _context; }

    public void SetContext(IContext context)
    {
        _context = context;
        UpdateBindings();
    }

    public void SetIndex(int index) { Index = index; }

    public void SetSelected(bool selected) { Selected = selected; }

    // A tap on the item selects it in the list that holds it.
    void OnClick()
    {
        if (transform.parent != null)
            transform.parent.gameObject.SendMessage("OnSelectionChange", gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class NguiBaseBinding : MonoBehaviour, IBinding
{
    public virtual void Awake() { }

    public virtual void Start() { UpdateBinding(); }

    public void UpdateBinding()
    {
        Unbind();
        Bind();
        OnChange();
    }

    public void OnContextChange() { UpdateBinding(); }

    protected virtual void Bind() { }

    protected virtual void Unbind() { }

    protected virtual void OnChange() { }

    /// <summary>The context of the data context the path points at, counted up from this object.</summary>
    protected IContext GetContext(string path)
    {
        int depth = NguiUtils.GetPathDepth(path);
        for (Transform t = transform; t != null; t = t.parent)
        {
            var dataContext = t.GetComponent<NguiDataContext>();
            if (dataContext == null) continue;
            if (depth-- == 0) return dataContext.GetContext();
        }
        return null;
    }
}

public class NguiBinding : NguiBaseBinding
{
    public string Path;
}

public class NguiCommandBinding : NguiBinding
{
    protected System.Delegate _command;

    protected override void Unbind()
    {
        base.Unbind();
        _command = null;
    }

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        if (context == null)
        {
            Debug.LogWarning("NguiCommandBinding.UpdateBinding - context is null");
            return;
        }
        _command = context.FindCommand(Path, this);
    }
}

/// <summary>One command per path; a path that finds none keeps a null, so indexes stay aligned.</summary>
public class NguiCommandMultiBinding : NguiBaseBinding
{
    public List<string> Paths = new List<string>();

    protected List<System.Delegate> _commandList = new List<System.Delegate>();

    protected override void Unbind()
    {
        base.Unbind();
        _commandList.Clear();
    }

    protected override void Bind()
    {
        base.Bind();
        foreach (var path in Paths)
        {
            var context = GetContext(path);
            _commandList.Add(context == null ? null : context.FindCommand(path, this));
        }
    }
}

/// <summary>Shows a property of any type as text on this object's label.</summary>
public class NguiTextBinding : NguiBinding
{
    private Property _property;
    private UILabel _label;

    public override void Awake()
    {
        base.Awake();
        _label = GetComponent<UILabel>();
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_property != null)
        {
            _property.OnChange -= OnChange;
            _property = null;
        }
    }

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        if (context == null) return;
        _property = ContextPath.FindProperty(context, Path, this);
        if (_property != null) _property.OnChange += OnChange;
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_property == null) return;
        object value = _property.GetObjectValue();
        ApplyNewValue(value == null ? "" : value.ToString());
    }

    protected virtual void ApplyNewValue(string newValue)
    {
        if (_label != null) _label.text = newValue;
    }
}

/// <summary>
/// Keeps a numeric property and a widget value in step both ways: a property change is shown, and
/// the widget is polled each frame for changes the player made. The widget's 0..1 spans Min..Max.
/// </summary>
public abstract class NguiPollingCustomBoundsNumericBinding : NguiBinding
{
    public double Min = 0;
    public double Max = 1;

    private Property _property;
    private double _polled = double.NaN;

    protected abstract double GetValue();

    protected abstract void SetValue(double val);

    protected override void Unbind()
    {
        base.Unbind();
        if (_property != null)
        {
            _property.OnChange -= OnChange;
            _property = null;
        }
    }

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        if (context == null) return;
        _property = ContextPath.FindProperty(context, Path, this);
        if (_property != null) _property.OnChange += OnChange;
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_property == null) return;
        double value = System.Convert.ToDouble(_property.GetObjectValue());
        SetValue(Max == Min ? 0 : (value - Min) / (Max - Min));
        _polled = GetValue();
    }

    private void Update()
    {
        if (_property == null) return;
        double widget = GetValue();
        if (widget == _polled) return;
        _polled = widget;
        _property.SetObjectValue(System.Convert.ChangeType(Min + widget * (Max - Min), _property.ValueType));
    }
}
