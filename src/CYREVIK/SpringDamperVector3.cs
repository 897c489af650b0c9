/*
 * Smooths a moving Vector3 through a chain of spring-damper entries kept in a list. Each update
 * writes the input into entry 0, then walks the chain in order, pulling every later entry toward
 * the entry before it by that entry's freshly updated position plus its offset. Factor1 scales the
 * pull, factor2 damps the resulting velocity, and Value reads a position back, by default from
 * entry 1. Update with a time span splits the step into sub-steps of the static BaseDeltaTime,
 * shared by all instances, moving the input linearly between them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace CYREVIK {

public class SpringDamperVector3 {
    /// <summary>
    /// Params for Custom Size Buffering
    /// </summary>
    public class Param {
        internal Vector3 _p;    // position
        internal Vector3 _v;    // speed
        internal Vector3 _o;    // offset

        public Param() {
            _p = new Vector3();
            _v = new Vector3();
            _o = new Vector3();
        }
        
        public Param(Vector3 p, Vector3 v) {
            _p = p;
            _v = v;
            _o = new Vector3();
        }

        public Param(Vector3 p, Vector3 v, Vector3 o) {
            _p = p;
            _v = v;
            _o = o;
        }

        /// <summary>
        /// Copies the three vectors into a new entry, so later edits to one do not reach the other;
        /// _Update pads the list this way from _defaultParam.
        /// </summary>
        public Param Clone() {
            return new Param(_p, _v, _o);
        }
    }

    private const int DefaultSize = 2;

    /// <summary>
    /// Entry 0 holds the raw input and entry i follows entry i-1. Value with its default position
    /// needs at least two entries, otherwise the List indexer throws ArgumentOutOfRangeException.
    /// </summary>
    private List<Param> _buff;
    private float _factor1;          // user defined parameter
    private float _factor2;          // user defined parameter
    private int _buffSize;
    private int _activeSize;
    /// <summary>
    /// Template for entries added by _Update; SetParam copies values into it, so the caller's Param
    /// object is never stored.
    /// </summary>
    private Param _defaultParam;

    //////////////////////////////////////////
    // constructor
    public SpringDamperVector3() : this(DefaultSize) {}
    /// <summary>
    /// Defaults: factor1 1.0 and factor2 0.5.
    /// </summary>
    public SpringDamperVector3(int size) : this(1.0f, 0.5f, size) {}
    public SpringDamperVector3(float factor1, float factor2, int size)
            : this(factor1, factor2, size, new Param()) {}
    public SpringDamperVector3(float factor1, float factor2, int size, Param param) {
        _factor1 = factor1;
        _factor2 = factor2;
        _buff = new List<Param>();
        // The list starts empty; SetParam below adds size entries, each set to the given param's
        // values.
        _buff.Capacity = size;
        _buffSize = _activeSize = size;
        _defaultParam = new Param();
        SetParam(param);
    }

    //////////////////////////////////////////
    // base delta time
    private static float _baseDeltaTime = 1.0f / 120.0f;
    public static float BaseDeltaTime {
        get { return _baseDeltaTime; }
    }
    /// <summary>
    /// A negative delta is replaced by 1/120 s.
    /// </summary>
    public static void SetBaseDeltaTime(float deltaTime) {
        if (deltaTime < 0.0f) {
            deltaTime = 1.0f / 120.0f;
        }
        _baseDeltaTime = deltaTime;
    }

    //////////////////////////////////////////
    // user defined parameter
    public float Factor1 {
        get { return _factor1; }
        // Both setters clamp to [0,1]. The constructor stores factor1 and factor2 without clamping.
        set { 
            float v = value;
            if (v < 0.0f) {
                v = 0.0f;
            } else if (v > 1.0f) {
                v = 1.0f;
            }
            _factor1 = v;
        }
    }
    public float Factor2 {
        get { return _factor2; }
        set { 
            float v = value;
            if (v < 0.0f) {
                v = 0.0f;
            } else if (v > 1.0f) {
                v = 1.0f;
            }
            _factor2 = v;
        }
    }
    /////////////////////////////////////////
    // buffer size
    public int Size {
        get { return _buffSize; }
    }
    public int ActiveSize {
        get { return _activeSize; }
    }

    //////////////////////////////////////////
    // init
    public void SetParam(Param param) {
        SetParam(param._p, param._v, param._o);
    }
    public void SetParam(Vector3 p, Vector3 v) {
        SetParam(p, v, new Vector3());
    }
    public void SetParam(Vector3 p, Vector3 v, Vector3 o) {
        _defaultParam._p = p;
        _defaultParam._v = v;
        _defaultParam._o = o;

        // Loops to _buffSize, not the current Count, adding entries while the list is shorter and
        // overwriting the existing ones in place.
        for (int i = 0; i < _buffSize; i++) {
            if (i >= _buff.Count) {
                _buff.Add(new Param(p, v, o));
            } else {
                Param param = _buff[i];
                param._p = p;
                param._v = v;
                param._o = o;
            }
        }
    }
    public void SetOffset(Vector3 offset) {
        // The offset of entry i is added to entry i+1's position on every update, so setting it on
        // every entry shifts every follower.
        foreach(Param param in _buff) {
            param._o = offset;
        }
    }
    /// <summary>
    /// Assigns offsets in list order until either the enumerator or the list runs out; the cast
    /// throws InvalidCastException for an element that is not a boxed Vector3.
    /// </summary>
    public void SetOffset(IEnumerator e) {
        int i;
        for (i = 0; i < _buff.Count; i++) {
            if (e.MoveNext()) {
                _buff[i]._o = (Vector3)e.Current;
                continue;
            }
            break;
        }
    }
    public void SetOffset(IEnumerator<Vector3> e) {
        for (int i = 0; i < _buff.Count; i++) {
            if (e.MoveNext()) {
                _buff[i]._o = e.Current;
            } else {
                break;
            }
        }
    }
    public void SetOffsetIndex(int index, Vector3 offset) {
        _buff[index]._o = offset;
    }

    //////////////////////////////////////////
    // update buffer
    public void Update(Vector3 value) {
        _Update(value);
    }
    public void Update(Vector3 value, float time) {
        // With BaseDeltaTime 1/120 and time 1/30, count is 4 and the input is reached in sub-steps
        // at fractions 0.25, 0.5, 0.75 and 1.0; a time shorter than half a base step still runs
        // one step.
        int count = (int)Mathf.Round(time / _baseDeltaTime);

        if (count < 1) {
            count = 1;
        }
        if (count == 1 || _buff.Count < 2) {
            Update(value);
            return;
        }
        
        // Sub-steps start from entry 1's current position, not from the previous input, and the
        // last one lands exactly on value.
        Vector3 p_before = _buff[1]._p;
        for (int i = 0; i < count; i++) {
            Vector3 p = Tween.InterpVector3(
                            TweenF.Linear, (float)(i + 1) / count, 
                            p_before, value);
            _Update(p);
        }
        return;
    }
    private void _Update(Vector3 value) {
        // When the active size differs from the buffer size it moves one toward it per update,
        // while the list is padded with copies of _defaultParam or trimmed to _buffSize in one go.
        if (_activeSize < _buffSize) {
            _activeSize += 1;
            for (int i = _buff.Count; i < _buffSize; i++) {
                _buff.Add(_defaultParam.Clone());
            }
        } else if (_activeSize > _buffSize) {
            _activeSize -= 1;
            for (int i = _buff.Count - 1; i >= _buffSize; i--) {
                _buff.RemoveAt(i);
            }
        }
        _buff[0]._p = value;
        // A factor1 of 0, which the setter allows, pulls each entry fully as 1 does.
        float inv_factor = _factor1 > 0.0f ? 1.0f / _factor1 : 1.0f;
        if (_buff.Count >= 2) {
            // Runs upward so each entry reacts to its predecessor's position from this same step,
            // letting a jump reach the whole chain in one call. Example with factor1 1, factor2
            // 0.5, an entry at rest at 0 and its predecessor at 1: v becomes (0 + 1) * 0.5 = 0.5
            // and p becomes 0.5 plus the predecessor's offset.
            for (int i = 1; i < _buff.Count; i++) {
                Param bef = _buff[i - 1];
                Param cur = _buff[i];
                cur._v = (cur._v + (bef._p - cur._p) * inv_factor) * _factor2;
                cur._p = cur._p + cur._v + bef._o;
                _buff[i] = cur;
            }
        }
    }

    //////////////////////////////////////////////////////
    // get result value
    public Vector3 Value(int pos = 1) {
        // pos indexes the list directly; pos 0 returns the last raw input.
        return _buff[pos]._p;
    }

}


}
