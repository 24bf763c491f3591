using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GarviVik
{
	// Types needed for serialization with Inspector: ListColor, ListFloat, ListInt, ListString, ListAudioClip, ListTransform, ListVector3

	// Wrapper for List<Color> because Unity can't serialize nested Lists with Inspector
	[System.Serializable]
	public class ListColor : WrapperList<Color> {

	}

	// Wrapper for List<float> because Unity can't serialize nested Lists with Inspector
	[System.Serializable]
	public class ListFloat : WrapperList<float> {
		
	}

	// Wrapper for List<int> because Unity can't serialize nested Lists with Inspector
	[System.Serializable]
	public class ListInt : WrapperList<int> {
		
	}
	
	// Wrapper for List<string> because Unity can't serialize nested Lists with Inspector
	[System.Serializable]
	public class ListString : WrapperList<string> {

	}

	// Wrapper for List<AudioClip> because Unity can't serialize nested Lists with Inspector
	[System.Serializable]
	public class ListAudioClip : WrapperList<AudioClip> {

	}

	// Wrapper for List<Transform> because Unity can't serialize nested Lists with Inspector
	[System.Serializable]
	public class ListTransform : WrapperList<Transform> {
	}

	// Wrapper for List<Vector3> because Unity can't serialize nested Lists with Inspector
	[System.Serializable]
	public class ListVector3 : WrapperList<Vector3> {

	}

	// Base class for all wrapper lists, can be serialized by Unity
	[System.Serializable]
	public class WrapperList<T> : IEnumerable, IEnumerable<T>
	{
		public string listName; // Useful for identification with name
		public List<T> list; // the wrapped list

		// Wrapper List constructor
		public WrapperList () {
			list = new List<T> ();
		}

		// Wrapper List constructor passing another generic wrapper list and copying it
		public WrapperList(WrapperList<T> wrappedListToCopy) {
			// Shallow copy: elements are added one by one, so reference-type items are shared with
			// the source. A null source throws.
			list = new List<T> ();
			foreach (T item in wrappedListToCopy) {
				list.Add (item);
			}
		}

		// IEnumerable implementation for iteration
		IEnumerator IEnumerable.GetEnumerator() {
			// Delegates to the generic enumerator so both interfaces iterate the same list.
			return (IEnumerator)GetEnumerator();
		}

		// Indexer to allow wrapped directly to be indexed like a list
		public T this[int i] {
			get {
				// Out-of-range indexes throw, just as the wrapped List does.
				return list[i];
			}
			set {
				list[i] = value;
			}
		}

		// Returns Count of list to allow calls like SomeList.Count where SomeList is WrapperList
		public int Count {
			get {
				return list.Count;
			}
		}

		// Add method to allow calls like SomeList.Add(item) from wrapped list
		public void Add (T floatToAdd) {
			list.Add (floatToAdd);
		}

		// Removal method at index i to allow calls like SomeList.RemoveAt(i) from wrapped list
		public void RemoveAt (int removeItemAtIndex) {
			list.RemoveAt (removeItemAtIndex);
		}

		// Removes the value from the wrapped list if it is present
		public void Remove (T valueToRemove) {
			// Only the first equal element is removed; an absent value leaves the list unchanged.
			if (list.Contains(valueToRemove)) {
				list.Remove (valueToRemove);
			}
		}

		// Shuffles list using Fisher-Yates method
		public void Shuffle () {
			for (int i = Count - 1; i > 0; i--) {
				// Unity's integer Random.Range excludes the maximum, so i + 1 lets j equal i.
				// Lists with zero or one item are left unchanged.
				int j = Random.Range(0, i + 1);
				T tempValue = list[i];
				list[i] = list[j];
				list[j] = tempValue;
			}
		}

		// IEnumerable Implementation for List to allow enumeration
		public IEnumerator<T> GetEnumerator() {
			// Returns the wrapped list's enumerator, so changing the list during foreach throws.
			return (IEnumerator<T>)list.GetEnumerator();
		}

		// To array method to allow use of wrapped list as array
		public T[] ToArray () {
			// Returns a new array; changes to it do not affect the wrapped list.
			return list.ToArray ();
		}
	}
}
