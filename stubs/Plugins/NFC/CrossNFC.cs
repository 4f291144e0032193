// Stands in for Plugin.NFC (package Plugin.NFC, not served here). There is no NFC reader: the host's
// `nfc SERIAL` command calls CrossNFC.HostTagRead(SERIAL), which presents a tag whose serial number is
// SERIAL. What is written to a tag is kept in memory per serial number, so a tag read again holds it.
using System;
using System.Collections.Generic;
using System.Text;

namespace Plugin.NFC
{
    public enum NFCNdefTypeFormat
    {
        Empty = 0x00,
        WellKnown = 0x01,
        Mime = 0x02,
        Uri = 0x03,
        External = 0x04,
        Unknown = 0x05,
        Unchanged = 0x06,
        Reserved = 0x07
    }

    public class NFCNdefRecord
    {
        public NFCNdefTypeFormat TypeFormat { get; set; }
        public string MimeType { get; set; } = "text/plain";
        public byte[] Payload { get; set; }
    }

    public interface ITagInfo
    {
        string SerialNumber { get; }
        NFCNdefRecord[] Records { get; set; }
        bool IsEmpty { get; }
    }

    public class TagInfo : ITagInfo
    {
        public TagInfo(string serialNumber)
        {
            SerialNumber = serialNumber;
        }

        public string SerialNumber { get; }
        public NFCNdefRecord[] Records { get; set; }
        public bool IsEmpty => Records == null || Records.Length == 0;
    }

    public static class NFCUtils
    {
        public static byte[] EncodeToByteArray(string text) => Encoding.UTF8.GetBytes(text);
    }

    public delegate void NdefMessageReceivedEventHandler(ITagInfo tagInfo);
    public delegate void NdefMessagePublishedEventHandler(ITagInfo tagInfo);
    public delegate void TagDiscoveredEventHandler(ITagInfo tagInfo, bool format);

    public interface INFC
    {
        bool IsAvailable { get; }
        bool IsEnabled { get; }
        bool IsWritingTagSupported { get; }
        void StartListening();
        void StopListening();
        void StartPublishing(bool clearMessage = false);
        void StopPublishing();
        void PublishMessage(ITagInfo tagInfo, bool makeReadOnly = false);
        void ClearMessage(ITagInfo tagInfo);
        event NdefMessageReceivedEventHandler OnMessageReceived;
        event NdefMessagePublishedEventHandler OnMessagePublished;
        event TagDiscoveredEventHandler OnTagDiscovered;
        event EventHandler OniOSReadingSessionCancelled;
    }

    public static class CrossNFC
    {
        static readonly NFCImplementation atual = new NFCImplementation();

        public static bool IsSupported => true;

        public static INFC Current => atual;

        /// <summary>
        /// Host hook for the `nfc SERIAL` command: a tag with serial number SERIAL is held to the
        /// reader. While publishing it raises OnTagDiscovered (format = the clearMessage given to
        /// StartPublishing); while listening it raises OnMessageReceived. Returns false when the
        /// reader is neither listening nor publishing.
        /// </summary>
        public static bool HostTagRead(string serial) => atual.TagLido(serial);
    }

    class NFCImplementation : INFC
    {
        readonly Dictionary<string, NFCNdefRecord[]> gravados = new Dictionary<string, NFCNdefRecord[]>();
        bool ouvindo, publicando, formatar;

        public bool IsAvailable => true;
        public bool IsEnabled => true;
        public bool IsWritingTagSupported => true;

        public event NdefMessageReceivedEventHandler OnMessageReceived;
        public event NdefMessagePublishedEventHandler OnMessagePublished;
        public event TagDiscoveredEventHandler OnTagDiscovered;
        public event EventHandler OniOSReadingSessionCancelled;

        public void StartListening() => ouvindo = true;
        public void StopListening() => ouvindo = false;

        public void StartPublishing(bool clearMessage = false)
        {
            publicando = true;
            formatar = clearMessage;
        }

        public void StopPublishing() => publicando = false;

        public void PublishMessage(ITagInfo tagInfo, bool makeReadOnly = false)
        {
            lock (gravados)
                gravados[tagInfo.SerialNumber] = tagInfo.Records;
            OnMessagePublished?.Invoke(tagInfo);
        }

        public void ClearMessage(ITagInfo tagInfo)
        {
            tagInfo.Records = new NFCNdefRecord[0];
            lock (gravados)
                gravados.Remove(tagInfo.SerialNumber);
            OnMessagePublished?.Invoke(tagInfo);
        }

        internal bool TagLido(string serial)
        {
            var tag = new TagInfo(serial);
            lock (gravados)
                if (gravados.TryGetValue(serial, out var registros))
                    tag.Records = registros;
            if (publicando)
            {
                OnTagDiscovered?.Invoke(tag, formatar);
                return true;
            }
            if (ouvindo)
            {
                OnMessageReceived?.Invoke(tag);
                return true;
            }
            return false;
        }
    }
}
