using System;

namespace Zebra.Entities
{

    /// <summary>
    /// Used for some functions of the EntityCollection class.
    /// </summary>
    /// <param name="item1">T Type.</param>
    /// <param name="item2">T Type.</param>
    public delegate Boolean EntityComparer<T>(T item1, T item2);
}
