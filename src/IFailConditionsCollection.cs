/*
 * An indexed, enumerable set of fail conditions with an AnyFail flag, typed lookup, and shared
 * Init and Finish.
 */
using System.Collections.Generic;

public interface IFailConditionsCollection:IEnumerable<IFailCondition> {
    int Count { get; }
    IFailCondition this[int i] { get; }

    bool AnyFail { get; }

    T Get<T>() where T : IFailCondition;

    void Init(IRun run);
    void Finish();

}
