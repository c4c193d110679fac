/*
 * Lazily enumerates a root's subtree with the root last. For each child in order, it streams the
 * whole sequence the selector returns for that child, then yields the root. The selector, not this
 * class, supplies each child's descendants, so a selector that returns another unfolder gives a
 * full post-order walk. Each GetEnumerator call makes an independent Enumerator over the stored
 * children and selector.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnitRacer.Utils.Collections {
	public class PostOrderUnfolder<T> : IEnumerable<T> where T : class {
		private readonly Func<T, IEnumerable<T>> _childPostOrderSelector;
		private readonly IEnumerable<T> _children;
		private readonly T _root;

		public PostOrderUnfolder(T root, IEnumerable<T> children, Func<T, IEnumerable<T>> childPostOrderSelector) {
			if (root == null) {
				throw new ArgumentNullException("root");
			}

			if (children == null) {
				throw new ArgumentNullException("children");
			}

			if (childPostOrderSelector == null) {
				throw new ArgumentNullException("childPostOrderSelector");
			}

			_childPostOrderSelector = childPostOrderSelector;
			_children = children;
			_root = root;
		}

		public IEnumerator<T> GetEnumerator() {
			IEnumerator<T> e = new Enumerator(_root, _children, _childPostOrderSelector);
			return e;
		}

		IEnumerator IEnumerable.GetEnumerator() {
			IEnumerator e = GetEnumerator();
			return e;
		}

		private class Enumerator : IEnumerator<T> {
			private readonly Func<T, IEnumerable<T>> _childPostOrderSelector;
			private readonly IEnumerator<T> _childrenEnumerator;
			/// <summary>
			/// Set once the root has been yielded, so the root comes out exactly once and every
			/// later MoveNext returns false.
			/// </summary>
			private bool _childrenExhausted;
			private readonly T _root;

			private IEnumerator<T> _currentChildEnumerator;

			private T _current;
			private bool _enumerationStarted = false;

			public Enumerator(T root, IEnumerable<T> children, Func<T, IEnumerable<T>> childPostOrderSelector) {
				if (root == null) {
					throw new ArgumentNullException("root");
				}

				if (children == null) {
					throw new ArgumentNullException("children");
				}

				if (childPostOrderSelector == null) {
					throw new ArgumentNullException("childPostOrderSelector");
				}

				_childPostOrderSelector = childPostOrderSelector;
				_childrenEnumerator = children.GetEnumerator();
				_root = root;
			}

			#region IEnumerator<T> Members

			public T Current {
				get {
					if (!_enumerationStarted) {
						throw new InvalidOperationException("The enumeration has not yet started.");
					}

					return _current;
				}
			}

			public void Dispose() {
				if (_currentChildEnumerator != null) {
					_currentChildEnumerator.Dispose();
				}
				_childrenEnumerator.Dispose();
			}

			#endregion

			#region IEnumerator Members

			object IEnumerator.Current {
				get { return Current; }
			}

			public bool MoveNext() {
				// Set before anything else, so Current can be read after any MoveNext, including
				// one that returns false.
				_enumerationStarted = true;

				// On the first call no child sequence is open yet: open the first child's
				// sequence, or, with no children at all, yield just the root.
				if (_currentChildEnumerator == null) {
					bool moved = _childrenEnumerator.MoveNext();
					if (moved) {
						T child = _childrenEnumerator.Current;
						_currentChildEnumerator = _childPostOrderSelector(child).GetEnumerator();
					}
					else {
						if (!_childrenExhausted) {
							_childrenExhausted = true;
							_current = _root;
							return true;
						}

						return false;
					}
				}

				// Drain the open child sequence; when it ends, dispose it and open the next
				// child's, so empty child sequences are skipped. Example: children [A, B] with
				// selector(A) = [A1, A] and selector(B) = [B] yield A1, A, B, then the root.
				while (true) {
					bool childMoved = _currentChildEnumerator.MoveNext();
					if (childMoved) {
						_current = _currentChildEnumerator.Current;
						return true;
					}
					
					_currentChildEnumerator.Dispose();
					bool moved = _childrenEnumerator.MoveNext();
					if (!moved) {
						break;
					}

					T child = _childrenEnumerator.Current;
					_currentChildEnumerator = _childPostOrderSelector(child).GetEnumerator();
				}

				if (!_childrenExhausted) {
					_childrenExhausted = true;
					_current = _root;
					return true;
				}

				return false;
			}

			public void Reset() {
				_childrenEnumerator.Reset();
				_childrenExhausted = false;
				_enumerationStarted = false;
			}

			#endregion
		}
	}
}
