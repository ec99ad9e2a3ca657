/*
 * List-backed priority queue. Enqueue appends, and Dequeue scans all entries for the lowest
 * priority and removes it. On ties, the earliest entry wins. Dequeue on an empty queue throws, so
 * check Count first.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;

namespace Assets.Logic.LogicBushido.PathTools
{
	public class PriorityQueue<T>
	{
		private readonly List<Pair<T, int>> _elements = new List<Pair<T, int>>();

		public int Count
		{
			get { return _elements.Count; }
		}

		public void Enqueue(T item, int priority)
		{
			_elements.Add(new Pair<T, int>(item, priority));
		}

		public T Dequeue()
		{
			int bestIndex = 0;

			for (int i = 0; i < _elements.Count; i++)
			{
				if (_elements[i].Item2 < _elements[bestIndex].Item2)
				{
					bestIndex = i;
				}
			}

			T bestItem = _elements[bestIndex].Item1;
			_elements.RemoveAt(bestIndex);
			return bestItem;
		}
	}
}
