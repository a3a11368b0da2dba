/*
 * Looks up a chance by name; the result is a nullable float, so callers must handle a missing
 * value.
 */
using System;

public interface IChancesCollection {
    Nullable<float> GetChance(string name);
}
