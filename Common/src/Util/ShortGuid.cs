using System;

namespace Common.Util
{
    /// <summary>
    /// A Guid written as 22 URL-safe base64 characters; used as the string id of entities and DTOs.
    /// </summary>
    [Serializable]
    public struct ShortGuid
    {
        public static readonly ShortGuid Empty = new ShortGuid(Guid.Empty);

        private readonly Guid guid;
        private readonly string value;

        public ShortGuid(Guid guid)
        {
            this.guid = guid;
            value = Convert.ToBase64String(guid.ToByteArray()).Replace("/", "_").Replace("+", "-").Substring(0, 22);
        }

        public Guid Guid
        {
            get { return guid; }
        }

        public static ShortGuid NewGuid()
        {
            return new ShortGuid(Guid.NewGuid());
        }

        public override string ToString()
        {
            return value;
        }

        public static implicit operator string(ShortGuid shortGuid)
        {
            return shortGuid.value;
        }
    }
}
