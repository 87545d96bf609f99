/*
 * Hands out stored elements in random order without repeats: each draw picks from indexes up to
 * _cursor and swaps the pick behind it, so every element comes out once per round.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShuffleQueue<T>
{
    public int Count => _data.Count;

    public void Add(T element)
    {
        Add(element, 1);
    }

    public void Add(T element, int count)
    {
        if (count <= 0)
        {
            throw new System.ArgumentException("count < 1");
        }

        for (int i = 0; i < count; i++)
        {
            _data.Add(element);
        }
        // Adding restarts the round over the whole list.
        _cursor = _data.Count - 1;
    }

    public void Clear()
    {
        _data.Clear();
        _cursor = 0;
    }

    public T GetNext()
    {
        // Only index 0 is left undrawn, so it is returned and a new round starts; on an empty list
        // this access throws.
        if (_cursor < 1)
        {
            _cursor = _data.Count - 1;
            return _data[0];
        }

        var randomIndex = Random.Range(0, _cursor + 1);
        var randomResult = _data[randomIndex];

        _data[randomIndex] = _data[_cursor];
        _data[_cursor] = randomResult;
        _cursor -= 1;

        return randomResult;
    }

    private int _cursor = 0;
    private List<T> _data = new List<T>();
}
