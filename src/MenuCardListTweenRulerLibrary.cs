/*
 * Lazily created shared registry that maps animation names to a last value and a change callback,
 * kept in three parallel lists where one index ties a name to its value and its delegate. Rulers
 * push values through UpdateValue, which stores each value and calls the callback; appliers add
 * callbacks through RegisterOnChange. Whichever call meets a name first creates its entry.
 */
using System;
using System.Collections.Generic;

public class MenuCardListTweenRulerLibrary
{
    private static MenuCardListTweenRulerLibrary obj;

    public MenuCardListTweenRulerLibrary()
    {
        AnimationNameList = new List<string>();
        ValueList = new List<float>();
        OnChangeList = new List<Action<float>>();
    }

    public static MenuCardListTweenRulerLibrary Instance
    {
        get
        {
            if ( obj == null )
            {
                obj = new MenuCardListTweenRulerLibrary();
            }
            return obj;
        }
    }

    public List<string> AnimationNameList { get; set; }
    public List<float> ValueList { get; set; }
    public List<Action<float>> OnChangeList { get; set; }

    public void UpdateValue( string animName, float value )
    {
        int index = -1;
        if ( AnimationNameList.Contains( animName ) )
        {
            index = AnimationNameList.IndexOf( animName );
            ValueList[index] = value;
        }
        else
        {
            index = CreateNewData( animName, value, null );
        }

        // Entries created by UpdateValue carry a null callback until something registers, hence
        // the check; a callback registered later is not handed the stored value.
        if ( OnChangeList[index] != null )
        {
            OnChangeList[index]( value );
        }
    }

    public void RegisterOnChange( string animName, Action<float> onChange )
    {
        if ( AnimationNameList.Contains( animName ) )
        {
            var index = AnimationNameList.IndexOf( animName );
            OnChangeList[index] += onChange;
        }
        else
        {
            CreateNewData( animName, 0f, onChange );
        }
    }

    int CreateNewData( string animName, float value, Action<float> onChange )
    {
        AnimationNameList.Add( animName );
        ValueList.Add( value );
        OnChangeList.Add( onChange );
        return AnimationNameList.IndexOf( animName );
    }
}
