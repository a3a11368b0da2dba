/*
 * Init stores a static bit set of enabled storefront services and caches the GOG manager when GOG
 * is requested. The properties test those bits, and GOG also needs the cached manager to exist and
 * report itself initialized.
 */
using System;
using UnityEngine;

/// <summary>
/// Each value is one bit, so STEAM | GOG gives 0b11 and enables both.
/// </summary>
[Flags]
public enum API {
    NONE    = 0b0,
    STEAM   = 0b1,
    GOG     = 0b10,
}

public class APIs {
    private static bool _started;
    private static GogManager _gog;

    private static API _apis;

    public APIs() {
    }

    public static bool Steam    { get { return (_apis & API.STEAM) == API.STEAM; } }
    /// <summary>
    /// A set GOG bit alone reports false until the manager exists and is initialized.
    /// </summary>
    public static bool GOG      { get { return (_apis & API.GOG) == API.GOG && _gog != null && _gog.IsInited; } }

    public static void Init( API apis ) {

        if( _started ) {
            return;
        }

        if( (apis & API.GOG) == API.GOG ) {
            _gog = GogManager.Instance;
        }

        _apis = apis;
    }

    // for debugging
    public static string DebugGOG {
        get {
            return
                " " +
                "( " +
                    "( " +
                        "( " + _apis + " & " + API.GOG + " ) == " + API.GOG + " " +
                    ") " +
                    "&& ( " + _gog + " != null ) " +
                    "&& ( " + _gog.DebugIsInited + " )" +
                " )"
            ;
        }
    }
}
