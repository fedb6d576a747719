// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// The record documents are attached to: the kind of record (a relationship key such as
    /// "BillUID") and its unique id.
    /// </summary>
    public class AttachmentRelationship
    {
        public string RelationshipKey { get; set; }

        public Guid Uid { get; set; }
    }
}
