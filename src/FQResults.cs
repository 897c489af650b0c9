/*
 * Holds one answer per quiz question, each set to Unknown by Initialize; IsComplete is true only
 * when every entry is Good.
 */
using UnityEngine;

public class FQResults
{
	private FQAnswerType[]	_results;
	
	//---- Properties ---------------------
	public FQAnswerType this[int i] 
	{
		// An index at or past Length yields Unknown instead of reading the array.
		get { return i < _results.Length ? _results[i] : FQAnswerType.Unknown; }
	}
	public int Count
	{
		get { return _results.Length; }
	}
	//---- Public methods -----------------
	public void Initialize(int count)
	{
		DebugUtil.Assert(count > 0);
		
		_results = new FQAnswerType[count];
		for (int i=0; i<count; i++) {
			_results[i] = FQAnswerType.Unknown;
		}
	}
	
	public void SetResult(int i, FQAnswerType type)
	{
		DebugUtil.Assert(i < _results.Length);
		
		_results[i] = type;
	}
	
	public bool IsComplete
	{
		get {
			foreach (FQAnswerType answer in _results) {
				if (answer != FQAnswerType.Good) {
					return false;
				}
			}
			return true;
		}
	}
}
