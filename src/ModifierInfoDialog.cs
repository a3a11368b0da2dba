/*
 * Fills a modifier info dialog: a description text keyed by the modifier name with its value, a
 * level label on every level text, and only the icon matching the name. The static Open method has
 * an empty body.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModifierInfoDialog : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh _info;

    [SerializeField]
    private List<tk2dTextMesh> _levelTxt;

    [SerializeField]
    private List<GameObject> _modifiers;

    public static void Open( string name , int value )
    {

    }

    public void SetModifier( string name , int value )
    {
        if( _info != null )
        {
            _info.SetLocalizedText(name + "_Description&<" + value);
        }
        for (int i = 0; i < _levelTxt.Count; i++)
        {
            // A value of 0 or less gives "<" with no number.
            _levelTxt[i].SetLocalizedText( ( value > 0 ? "<" + value : "<" ) );
        }
        // Unknown names map to -1, so every modifier object is hidden.
        int id = GetID( name );
        for( int i = 0; i < _modifiers.Count; i++ )
        {
            _modifiers[ i ].SetActive( i == id );
        }
    }

    static int GetID(string name)
    {
        switch (name)
        {
            case "FuryModifier":
                return 0;
            case "VigorModifier":
                return 1;
            case "BlueBackpackModifier":
                return 2;
            case "FogModifier":
                return 3;
            case "AnomalyModifier":
                return 4;
        }
        return -1;
    }
}
