/*
 * List with a cursor that wraps from just past the end back to the start, so MoveNext cycles
 * through the items.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavigationList<T> : List<T> {
    private int _currentIndex = -1;

    public int CurrnetIndex {
        get {
            // Example with 3 items: index 3 wraps to 0, 5 clamps to 2 and -1 becomes 0, and the
            // corrected value is stored. An empty list throws when indexed.
            if (_currentIndex == this.Count) {
                _currentIndex = 0;
            } else if (_currentIndex > Count - 1) {
                _currentIndex = Count - 1;
            } else if (_currentIndex < 0) {
                _currentIndex = 0;
            }

            return _currentIndex;
        }
        set {
            _currentIndex = value;
        }
    }

    public T MoveNext {
        get {
            _currentIndex++;
            return this[CurrnetIndex];
        }
    }

    public T Current {
        get {
            return this[CurrnetIndex];
        }
    }
}
