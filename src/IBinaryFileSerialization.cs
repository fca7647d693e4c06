/*
 * Contract for objects that write and read themselves through binary writers and readers.
 */
using System.IO;

namespace BRASATEC.Application
{
    public interface IBinaryFileSerialization
    {
        int SerializedSize { get; }

        void Serialize(BinaryWriter writer);
        void Deserialize(BinaryReader reader);
    }
}
