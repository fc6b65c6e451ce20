namespace OPCDeviceService
{
    /// <summary>
    /// OPC数据质量
    /// </summary>
    public enum OPCDATASOURCE
    {
        Quality_Good = 192
    }

    /// <summary>
    /// PLC状态组的点位（值即 PLCState 组各项的 ClientHandle）
    /// </summary>
    public enum PLCState
    {
        DeviationState = 1,
        CommunicationState = 2,
        MotorDriveState = 3,
        AxisFaultState = 4,
        DoorState = 5
    }
}
