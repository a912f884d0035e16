/*
 * Packed record of one robot's exchange-station state: id and flag bytes, a pose as six floats,
 * then counts, an int coin total and a float rate. With Pack = 1 the byte layout follows the field
 * order exactly.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ExchangeProState
{
    public byte robot_id;
    public byte is_online;
    public byte exchange_level;
    public byte IrState;
    public byte IR1;
    public byte IR2;
    public float x;
    public float y;
    public float z;
    public float pitch;
    public float roll;
    public float yaw;
    public byte error_code;
    public byte goldCount;
    public byte silverCount;
    public byte state;
    public byte mineral_rfid_state;
    public int coins_exchange;
    public float coins_add_rate;
    public byte engineer_level;
}
