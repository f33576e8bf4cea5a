using UnityEngine.Networking;

namespace GoogleARCore.Examples.CloudAnchors
{
    /// <summary>
    /// A message used to request an anchor ID of an anchor in a room from the room host.
    /// </summary>
    public class AnchorIdFromRoomRequestMessage : MessageBase
    {
        /// <summary>
        /// The room ID for which the AnchorIdFromRoomResponseMessage was requested.
        /// </summary>
        public int RoomId;

        /// <summary>
        /// Serializes this object to the given NetworkWriter.
        /// </summary>
        /// <param name="writer">The writer to serialize to.</param>
        public override void Serialize(NetworkWriter writer)
        {
            // Fields are read back in the order they are written, after the base data. The two
            // methods must stay in step.
            base.Serialize(writer);
            // Written as a 32-bit int and read back with ReadInt32.
            writer.Write(RoomId);
        }

        /// <summary>
        /// Deserializes this object from the given NetworkReader.
        /// </summary>
        /// <param name="reader">The reader to deserialize from.</param>
        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            RoomId = reader.ReadInt32();
        }
    }
}
