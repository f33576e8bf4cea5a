using UnityEngine.Networking;

namespace GoogleARCore.Examples.CloudAnchors
{
    /// <summary>
    /// A message containing the result from an AnchorIdFromRoomRequestMessage.
    /// </summary>
    public class AnchorIdFromRoomResponseMessage : MessageBase
    {
        /// <summary>
        /// Whether an anchor ID was found associated with the request message's room ID.
        /// </summary>
        public bool Found;

        /// <summary>
        /// The anchor ID associated with requested Room ID.
        /// </summary>
        public string AnchorId;

        /// <summary>
        /// Serializes this object to the given NetworkWriter.
        /// </summary>
        /// <param name="writer">The writer to serialize to.</param>
        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            // Found is written before AnchorId, and Deserialize reads them in that same order.
            writer.Write(Found);
            // Written even when Found is false; the reader always reads it.
            writer.Write(AnchorId);
        }

        /// <summary>
        /// Deserializes this object from the given NetworkReader.
        /// </summary>
        /// <param name="reader">The reader to deserialize from.</param>
        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            Found = reader.ReadBoolean();
            AnchorId = reader.ReadString();
        }
    }
}
