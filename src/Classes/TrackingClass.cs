/*
 * The constructor starts StartListening through the async void Startmethod without waiting, so
 * construction returns at once while the empty StartListening completes immediately.
 */
using Microsoft.Maui.Networking;
using System;
using System.Threading.Tasks;

namespace CalvaVan.Classes
{
    public class TrackingClass
    {
        public TrackingClass()
        {
            Startmethod();
        }
        public async void Startmethod()
        {
            await StartListening();
        }
        async Task StartListening()
        {
        }
    }
}
