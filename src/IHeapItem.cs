/*
 * Items that compare with each other and store their heap position.
 */
using System;

public interface IHeapItem<T> : IComparable<T>
{
    int HeapIndex { get; set; }
}
