/*
 * POS connection settings held as public fields rather than properties: type, port name, speed and
 * server IP.
 */
namespace RalroZo.Models
{
    public class  PosModel
    {
        public int PosType;
        public string PortName;
        public int PortSpeed;
        public string ServerIP;
    }
}
