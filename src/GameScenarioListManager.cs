/*
 * Holds a resources path given at construction and a list of scenario definitions.
 */
using UnityEngine;

public class GameScenarioListManager {
    string _resourcePath;
    System.Collections.Generic.List<GameScenarioDefinition> _scenarios;
	public GameScenarioListManager (string resourcesPath) {
        _resourcePath = resourcesPath;
	}
	
}
