using System;
using System.Collections.Generic;
using ProtoBuf;

// The vehicle screen's messages (HTTP replies), protobuf-net style.
namespace usercmd
{
    /// <summary>The answer to EquOnOff: 0 done, 3 the vehicle is not owned, 4 it is ridden already.</summary>
    [Serializable, ProtoContract(Name = @"RetMsgEquOnOff")]
    public class RetMsgEquOnOff : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, IsRequired = false, Name = @"Ret", DataFormat = DataFormat.TwosComplement)]
        public uint Ret { get; set; }
    }

    /// <summary>The player's vehicles (HTTP VehicleList), one entry per vehicle.</summary>
    [Serializable, ProtoContract(Name = @"RetVehicleList")]
    public class RetVehicleList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, Name = @"Vehicles")]
        public List<VehicleInfo> Vehicles { get; } = new List<VehicleInfo>();
        /// <summary>One vehicle: its star level (0: not owned), collection progress in percent, whether it is ridden.</summary>
        [Serializable, ProtoContract(Name = @"VehicleInfo")]
        public class VehicleInfo : IExtensible
        {
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            [ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public uint Id { get; set; }
            [ProtoMember(2, IsRequired = false, Name = @"Lv", DataFormat = DataFormat.TwosComplement)]
            public uint Lv { get; set; }
            [ProtoMember(3, IsRequired = false, Name = @"Progress", DataFormat = DataFormat.TwosComplement)]
            public uint Progress { get; set; }
            [ProtoMember(4, IsRequired = false, Name = @"IsUsing", DataFormat = DataFormat.Default)]
            public bool IsUsing { get; set; }
        }
    }
}
