/*
 * Declares an event that carries a serial string, and a method that starts reading.
 */
using System;

namespace Ponto_Digital_GPS
{
    public interface INFCReader
    {
        event EventHandler<string> NFCSerialRead;

        void StartReading();
    }
}
