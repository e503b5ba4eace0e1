/*
 * Receiver card data tree in which the constant data holds the cabinet construction, with its
 * module list, and the capability settings. Each level is created together with its parent, so
 * none of these links starts out null.
 */
using System.Collections.Generic;

namespace Nova.DMLayer.Object
{
    public class ReceiverCard
    {
        public ReceiverCardConstData ConstData = new ReceiverCardConstData();
    }

    public class ReceiverCardConstData
    {
        public CabinetConstructionInfo CabinetConstructionInfo = new CabinetConstructionInfo();
        public CapabilityParam CapabilityParam = new CapabilityParam();
    }

    public class CabinetConstructionInfo
    {
        public List<ModuleInfo> ModuleInfos = new List<ModuleInfo>();
    }

    public class ModuleInfo
    {
        public ScanType ScanType;
        public byte DataRGBCode;
        public byte ParallelMode;
    }

    public class CapabilityParam
    {
        public uint PointCountPerDriver;
        public byte DataRGBCode;
    }

    /// <summary>
    /// With no named members, values such as (ScanType)16 are supplied by cast.
    /// </summary>
    public enum ScanType
    {
    }
}
