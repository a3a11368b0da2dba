/*
 * Futures that fire a completion callback and a warning callback carrying a time value, in untyped
 * and single-value forms. The callbacks are write-only properties.
 */
using System;

public interface IDelayedFuture:IFutureBase {
	Action OnCompletion { set; }
	Action<float> OnCompletionWarning { set; }

	void CompleteWarning(float time);
	void ForceComplete();
}
public interface IDelayedFuture<T>:IFutureBase {
	Action<T> OnCompletion { set; }
	Action<T, float> OnCompletionWarning { set; }

	void CompleteWarning(T t, float time);
	void ForceComplete(T t);
}
