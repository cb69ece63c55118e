/*
 * Defines a small message with an order number and its new payment and kitchen states. Serializer
 * turns any type into a byte array with DataContractSerializer and rebuilds it from those bytes.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace ZalneVo.Shared 
{
    [Serializable]
    public class OrderChanges
    {
        public string OrderNumber { get; set; }

        public OrderState State { get; set; }

        public OrderCookState CookState { get; set; }
    }

    public class Serializer
    {
        public static byte[] SerialiseIntoBinary<T>(T t)
        {
            MemoryStream memStream = new MemoryStream();
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            serializer.WriteObject(memStream, t);
            memStream.Flush();
            memStream.Seek(0, SeekOrigin.Begin);

            return memStream.ToArray();
        }

        public static T DeserialiseFromBinary<T>(byte[] messageBody) where T: class
        {
            MemoryStream memStream = new MemoryStream();
            memStream.Write(messageBody, 0, messageBody.Length);
            // Writing leaves the position at the end, so the stream is rewound for ReadObject to
            // start at the first byte.
            memStream.Seek(0, SeekOrigin.Begin);

            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            // The as cast yields null instead of throwing when the read object is not a T.
            return serializer.ReadObject(memStream) as T;
        }
    }
}
