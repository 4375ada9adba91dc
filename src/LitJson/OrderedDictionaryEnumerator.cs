/*
 * Adapts a generic enumerator of string-to-JsonData pairs to the non-generic
 * IDictionaryEnumerator, so that ordered pairs can be walked like a dictionary.
 */
using System.Collections;
using System.Collections.Generic;

namespace LitJson
{
	internal class OrderedDictionaryEnumerator : IDictionaryEnumerator
	{
		IEnumerator<KeyValuePair<string, JsonData>> list_enumerator;

		public OrderedDictionaryEnumerator(IEnumerator<KeyValuePair<string, JsonData>> enumerator)
		{
			list_enumerator = enumerator;
		}

		public object Current
		{
			get { return Entry; }
		}

		public DictionaryEntry Entry
		{
			get
			{
				// Entry, Current, Key and Value all read the inner enumerator's current pair, so
				// they are only meaningful after MoveNext has returned true.
				KeyValuePair<string, JsonData> current = list_enumerator.Current;
				return new DictionaryEntry(current.Key, current.Value);
			}
		}

		public object Key
		{
			get { return list_enumerator.Current.Key; }
		}

		public object Value
		{
			get { return list_enumerator.Current.Value; }
		}

		public bool MoveNext()
		{
			return list_enumerator.MoveNext();
		}

		public void Reset()
		{
			list_enumerator.Reset();
		}
	}
}
