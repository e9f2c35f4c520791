using System.Collections.Generic;
using System.Linq;

public static class RandomExtensions
{
    public static void Shuffle<T>(this IList<T> list)
    {
        Shuffle(list, 0, list.Count);
    }

    /// <summary>
    /// Shuffles the slots from start up to, but not including, end, each slot i from the back
    /// swapping with a pick from start to i. When the pick lands on i itself the
    /// step is retried, so an element is never swapped with itself unless end is 2 or less.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list, int start, int end)
    {
        for (int i = end - 1; i > start; i--)
        {
            var t = RandomGen.Range(start, i + 1);
            if (t == i && end > 2)
            {
                i++;
                continue;
            }
            var temp = list[t];
            list[t] = list[i];
            list[i] = temp;
        }
    }

    public static void Shuffle<T>(this T[] array)
    {
        Shuffle(array, 0, array.Length);
    }

    /// <summary>
    /// Same shuffle as the list overload; keep the two in step.
    /// </summary>
    public static void Shuffle<T>(this T[] array, int start, int end)
    {
        for (int i = end - 1; i > start; i--)
        {
            var t = RandomGen.Range(start, i + 1);
            if (t == i && end > 2)
            {
                i++;
                continue;
            }
            var temp = array[t];
            array[t] = array[i];
            array[i] = temp;
        }
    }

    /// <summary>
    /// An empty list makes Range(0, 0) return 0, so the indexer throws.
    /// </summary>
    public static T GetRandom<T>(this List<T> list)
    {
        var r = RandomGen.Range(0, list.Count);
        return list[r];
    }

    public static T GetRandom<T>(this T[] array)
    {
        var r = RandomGen.Range(0, array.Length);
        return array[r];
    }

    public static T GetRandom<T>(this T[] array, out int id)
    {
        id = RandomGen.Range(0, array.Length);
        return array[id];
    }

    /// <summary>
    /// The sequence is enumerated twice, once by Count and once by ElementAt, so it must yield the
    /// same items both times.
    /// </summary>
    public static T GetRandom<T>(this IEnumerable<T> enumerable)
    {
        var r = RandomGen.Range(0, enumerable.Count());
        return enumerable.ElementAt(r);
    }
}
