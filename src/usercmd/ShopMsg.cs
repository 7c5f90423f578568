/*
 * Defines the shop's reply messages for protobuf-net: the balances with a list of owned skins, a
 * purchase result, a skin's worn state, and a fans ranking with a nested row type. Every class
 * keeps undeclared wire fields in an extension object. Numbers are varint encoded. The two lists
 * are getter-only and created with their owner, so decoding appends rows to them and they are
 * never null.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

// The shop's messages (HTTP replies), protobuf-net style.
namespace usercmd
{
    /// <summary>The balances and the owned skins (HTTP SkinShopList).</summary>
    [Serializable, ProtoContract(Name = @"RetSkinShopList")]
    public class RetSkinShopList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, IsRequired = false, Name = @"Mushroom", DataFormat = DataFormat.TwosComplement)]
        public uint Mushroom { get; set; }
        [ProtoMember(2, IsRequired = false, Name = @"SFruit", DataFormat = DataFormat.TwosComplement)]
        public uint SFruit { get; set; }
        /// <summary>
        /// Each BuyedSkin is written as its own length-delimited entry under tag 3, one per owned
        /// skin, so a reply with no skins leaves the list empty.
        /// </summary>
        [ProtoMember(3, Name = @"skins")]
        public List<BuyedSkin> skins { get; } = new List<BuyedSkin>();
    }

    /// <summary>An owned skin and whether it is worn.</summary>
    [Serializable, ProtoContract(Name = @"BuyedSkin")]
    public class BuyedSkin : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, IsRequired = false, Name = @"itemid", DataFormat = DataFormat.TwosComplement)]
        public uint itemid { get; set; }
        /// <summary>
        /// RetSkinState below has the same tags and types as this class, so either class decodes
        /// the other's bytes alike.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"state", DataFormat = DataFormat.Default)]
        public bool state { get; set; }
    }

    /// <summary>A purchase's result (0 bought, 1 no such item, 2 not enough money, 3 already owned) and the item (HTTP BuySkin).</summary>
    [Serializable, ProtoContract(Name = @"RetBuySkin")]
    public class RetBuySkin : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// ret is a plain uint, so a code outside the four listed still decodes without error and
        /// is left to the caller to handle.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public uint ret { get; set; }
        [ProtoMember(2, IsRequired = false, Name = @"itemid", DataFormat = DataFormat.TwosComplement)]
        public uint itemid { get; set; }
    }

    /// <summary>A skin put on or taken off (HTTP UseSkin, UnuseSkin).</summary>
    [Serializable, ProtoContract(Name = @"RetSkinState")]
    public class RetSkinState : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, IsRequired = false, Name = @"itemid", DataFormat = DataFormat.TwosComplement)]
        public uint itemid { get; set; }
        [ProtoMember(2, IsRequired = false, Name = @"state", DataFormat = DataFormat.Default)]
        public bool state { get; set; }
    }

    /// <summary>Players ranked by fans (HTTP FansNumRankList).</summary>
    [Serializable, ProtoContract(Name = @"RetFansNumRankList")]
    public class RetFansNumRankList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Rows are appended in the order they arrive on the wire; nothing in this class sorts them
        /// by fan count.
        /// </summary>
        [ProtoMember(1, Name = @"Players")]
        public List<FansUser> Players { get; } = new List<FansUser>();

        /// <summary>One row: the player, the fans gained lately and in all.</summary>
        [Serializable, ProtoContract(Name = @"FansUser")]
        public class FansUser : IExtensible
        {
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            /// <summary>
            /// The player id is 64-bit, unlike the 32-bit item and icon ids, so its varint can take
            /// up to ten bytes.
            /// </summary>
            [ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(2, IsRequired = false, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            /// <summary>
            /// IncFanNum and AllFanNum are decoded independently; nothing here checks that the
            /// first is at most the second.
            /// </summary>
            [ProtoMember(3, IsRequired = false, Name = @"IncFanNum", DataFormat = DataFormat.TwosComplement)]
            public uint IncFanNum { get; set; }
            [ProtoMember(4, IsRequired = false, Name = @"AllFanNum", DataFormat = DataFormat.TwosComplement)]
            public uint AllFanNum { get; set; }
        }
    }
}
