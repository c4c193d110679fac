/*
 * Lazily enumerates a root's subtree with the root first. The root is yielded, then, for each
 * child in order, the whole sequence the selector returns for that child. The selector supplies
 * each child's descendants, so a selector that returns another unfolder gives a full pre-order
 * walk. Each GetEnumerator call makes an independent Enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnitRacer.Utils.Collections {
	public class PreOrderUnfolder<T> : IEnumerable<T> where T : class {
		private readonly Func<T, IEnumerable<T>> _childPreOrderSelector;
		private readonly IEnumerable<T> _children;
		private readonly T _root;

		public PreOrderUnfolder(T root, IEnumerable<T> children, Func<T, IEnumerable<T>> childPreOrderSelector) {
			if (root == null) {
				throw new ArgumentNullException("root");
			}

			if (children == null) {
				throw new ArgumentNullException("children");
			}

			if (childPreOrderSelector == null) {
				throw new ArgumentNullException("childPreOrderSelector");
			}

			_childPreOrderSelector = childPreOrderSelector;
			_children = children;
			_root = root;
		}

		public IEnumerator<T> GetEnumerator() {
			IEnumerator<T> e = new Enumerator(_root, _children, _childPreOrderSelector);
			return e;
		}

		IEnumerator IEnumerable.GetEnumerator() {
			IEnumerator e = GetEnumerator();
			return e;
		}

		private class Enumerator : IEnumerator<T> {
			private readonly Func<T, IEnumerable<T>> _childPreOrderSelector;
			private readonly IEnumerator<T> _childrenEnumerator;
			private readonly T _root;

			private IEnumerator<T> _currentChildEnumerator;

			private T _current;
			private bool _enumerationStarted = false;

			public Enumerator(T root, IEnumerable<T> children, Func<T, IEnumerable<T>> childPreOrderSelector) {
				if (root == null) {
					throw new ArgumentNullException("root");
				}

				if (children == null) {
					throw new ArgumentNullException("children");
				}

				if (childPreOrderSelector == null) {
					throw new ArgumentNullException("childPreOrderSelector");
				}

				_childPreOrderSelector = childPreOrderSelector;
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
				get { return this.Current; }
			}

			public bool MoveNext() {
				// The first MoveNext yields the root alone, before the children enumerator is
				// touched, and the flag records that the root is done.
				if (!_enumerationStarted) {
					_current = _root;
					_enumerationStarted = true;
					return true;
				}

				// No child sequence is open yet: open the first child's, or end at once when there
				// are no children, so a leaf yields only its root.
				if (_currentChildEnumerator == null) {
					bool moved = _childrenEnumerator.MoveNext();
					if (moved) {
						T child = _childrenEnumerator.Current;
						_currentChildEnumerator = _childPreOrderSelector(child).GetEnumerator();
					}
					else {
						return false;
					}
				}

				// Drain the open child sequence, then dispose it and open the next child's,
				// skipping empty ones. Example: children [A, B] with selector(A) = [A, A1] and
				// selector(B) = [B] yield the root, A, A1, B.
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
					_currentChildEnumerator = _childPreOrderSelector(child).GetEnumerator();
				}

				return false;
			}

			/// <summary>
			/// Clears the flag, so the next MoveNext yields the root again.
			/// </summary>
			public void Reset() {
				_childrenEnumerator.Reset();
				_enumerationStarted = false;
			}

			#endregion
		}
	}
}
