using System.IO;
using System.IO.MemoryMappedFiles;

namespace BRASATEC.Application
{
	/// <summary>
	/// This interface is used to serialize objects to memory-mapped file views (MMFVs).
	/// </summary>
	/// <remarks>
	/// The Serialize function uses a memory-mapped view accessor in order to provide relatively high-speed I/O
	/// to a shared "file" (OS-managed memory).
	/// </remarks>
	public interface IMemoryMappedFileSerialization
	{
		/// <summary>
		/// Gets the size in bytes of the serialized data
		/// </summary>
		/// <param name="includeid">True to include the size of the context ID</param>
		/// <returns>Number of bytes that will be needed to serialize the object's state</returns>
		/// <remarks>
		/// This is used to size a MMFV so that it can be serialized
		/// </remarks>
		int GetSerializedSize( bool includeid );

		/// <summary>
		/// Method to serialize the object to a presized memory-mapped file view.
		/// </summary>
		/// <param name="va">A MMFV, sized at least the return value of GetSerializedSize</param>
		/// <param name="includeid">True to include an extra ulong at the end of the memory-mapped file view, containing context information</param>
		void Serialize( MemoryMappedViewAccessor va, bool includeid );

		/// <summary>
		/// Method to serialize the object to a BinaryWriter (stream-based API)
		/// </summary>
		/// <param name="writer">A BinaryWriter</param>
		/// <param name="includeid">True to include an extra ulong at the end of the binary representation, containing context information</param>
		void Serialize( BinaryWriter writer, bool includeid );

		/// <summary>
		/// Restore the state of an object from shared memory
		/// </summary>
		/// <param name="va">A memory-mapped file view.</param>
		/// <param name="includeid">True to read an extra ulong containing context information from the end of the memory-mapped file view</param>
		/// <returns>If includeid is true, returns the ulong ID.  If false, returns zero (convenience for testing true/false)</returns>
		long Deserialize( MemoryMappedViewAccessor va, bool includeid );
	}
}
