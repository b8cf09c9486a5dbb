/*
 * Records a change to an attribute identified by an integer, along with the new value, who made it
 * and when. Value is not a data member itself; it travels as bytes through ValueData, whose getter
 * binary-serializes it and whose setter rebuilds it.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Core
{
    [DataContract]
    [Serializable]
    public class ValueChanged
    {
        [DataMember]
        public int AttributeChanged;
        public Object Value;
        [DataMember]
        public DateTime TimeStamp;
        [DataMember]
        public string ChangedBy;

        public ValueChanged(int attribute, Object val, string changedBy)
        {
            AttributeChanged = attribute;
            Value = val;
            ChangedBy = changedBy;
            // Local time, taken once at construction.
            TimeStamp = System.DateTime.Now;
        }

        [DataMember]
        public byte[] ValueData
        {
            get
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bins = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bins.Serialize(ms, Value);

                long numberOfBytes = ms.Length;
                // GetBuffer returns the whole backing array, which may be longer than the written
                // data, so only Length bytes are copied.
                byte[] loadData = ms.GetBuffer();
                ms.Close();

                byte[] sendData = new byte[numberOfBytes];
                Array.Copy(loadData, sendData, numberOfBytes);
                return sendData;
            }
            set
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream(value);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // Assigned before Deserialize so that type resolution for the payload goes through
                // this binder.
                binf.Binder = new KnownTypesBinder();
                Value = binf.Deserialize(ms);
            }
        }
    }
}
