/*
 * Provides a formatting wrapper over diagnostic tracing and an in-place recursive quicksort for
 * int and double arrays. Each public Sort call passes the whole array's inclusive bounds to a
 * private QSort overload. QSort partitions around the middle element and recurses on both sides.
 * The two overloads follow the same steps and keep no state between calls.
 */
namespace BRASATEC.Application
{
    /// <summary>
    /// Inside this namespace this class hides System.Diagnostics.Trace, so unqualified
    /// Trace.WriteLine calls here resolve to the format-string version below.
    /// </summary>
    public static class Trace
    {
        public static void WriteLine(string format, params object[] args)
        {
            // string.Format throws FormatException when the placeholders in format do not match
            // args.
            System.Diagnostics.Trace.WriteLine(string.Format(format, args));
        }
    }

    public class QuickSort
    {
        /// <summary>
        /// An empty array gives bounds 0 and -1, so QSort returns at once; a null array throws when
        /// Length is read.
        /// </summary>
        public void Sort(int[] aiElements)
        {
            QSort(aiElements, 0, aiElements.Length - 1);
        }

        public void Sort(double[] adElements)
        {
            QSort(adElements, 0, adElements.Length - 1);
        }

        void QSort(int[] aiElements, int iLow0, int iHi0)
        {
            int key;
            int iLow = iLow0;
            int iHi = iHi0;
            if (iLow >= iHi)
            {
                return;
            }
            // A two-element range is settled with one compare-and-swap instead of a full
            // partition.
            if ((iHi - iLow) + 1 == 2)
            {
                if (aiElements[iLow] > aiElements[iHi])
                {
                    int temp = aiElements[iLow];
                    aiElements[iLow] = aiElements[iHi];
                    aiElements[iHi] = temp;
                }
                return;
            }
            // The middle value is parked at iHi so the scans cover only the other slots; for
            // [3,1,2] the key 1 moves to the end, giving [3,2,1].
            key = aiElements[(iLow + iHi) / 2];
            aiElements[(iLow + iHi) / 2] = aiElements[iHi];
            aiElements[iHi] = key; // Use the middle element as key value
            // The left scan stops at an element greater than the key and the right scan at one
            // less than it, and those two are swapped; the loop ends with iLow equal to iHi.
            while (iLow < iHi)
            {
            while ((aiElements[iLow] <= key) && (iLow < iHi)) iLow = iLow + 1; // progress from left to right
            while ((key <= aiElements[iHi]) && (iLow < iHi)) iHi = iHi - 1; // progress from right to left
            if (iLow < iHi)
            {
                int temp = aiElements[iLow];
                aiElements[iLow] = aiElements[iHi];
                aiElements[iHi] = temp; // exchange low and high keys
            }
            }
            // The element at the meeting point moves into the key's slot and the key takes its
            // final place, so [3,2,1] becomes [1,2,3].
            aiElements[iHi0] = aiElements[iHi];
            aiElements[iHi] = key; // Establish the definitive partitioning key value	
            // The key's final position is left out of both recursive ranges.
            QSort(aiElements, iLow0, (iLow - 1));
            QSort(aiElements, iHi + 1, iHi0);
        }

        /// <summary>
        /// Same steps as the int overload, applied to doubles.
        /// </summary>
        void QSort(double[] adElements, int iLow0, int iHi0)
        {
            double key;
            int iLow = iLow0;
            int iHi = iHi0;
            if (iLow >= iHi)
            {
                return;
            }
            if ((iHi - iLow) + 1 == 2)
            {
                if (adElements[iLow] > adElements[iHi])
                {
                    double temp = adElements[iLow];
                    adElements[iLow] = adElements[iHi];
                    adElements[iHi] = temp;
                }
                return;
            }
            key = adElements[(iLow + iHi) / 2];
            adElements[(iLow + iHi) / 2] = adElements[iHi];
            adElements[iHi] = key; // Use the middle element as key value
            while (iLow < iHi)
            {
                while ((adElements[iLow] <= key) && (iLow < iHi)) iLow = iLow + 1; // progress from left to right
                while ((key <= adElements[iHi]) && (iLow < iHi)) iHi = iHi - 1; // progress from right to left
                if (iLow < iHi)
                {
                    double temp = adElements[iLow];
                    adElements[iLow] = adElements[iHi];
                    adElements[iHi] = temp; // exchange low and high keys
                }
            }
            adElements[iHi0] = adElements[iHi];
            adElements[iHi] = key; // Establish the definitive partitioning key value	
            QSort(adElements, iLow0, (iLow - 1));
            QSort(adElements, iHi + 1, iHi0);
        }
    }
}
