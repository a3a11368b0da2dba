/*
 * An indexed, enumerable set of conditions with aggregate All and Any flags, typed lookup, a
 * shared Init and Finish lifecycle, and snapshot support.
 */
using System.Collections.Generic;

public interface IConditionsCollection:IEnumerable<ICondition> {
    int Count {
        get;
    }
    ICondition this[int i] {
        get;
    }

    bool All {
        get;
    }

    bool Any {
        get;
    }

    bool HasActive<T>() where T : ICondition;

	T Get<T>() where T : ICondition;

	void Init(IRun run);
	
	void Finish();

    void TakeSnapshot();
    void RevertToSnapshot();

}
