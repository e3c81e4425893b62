using System;
using System.IO.Ports;
using System.Timers;


namespace Ixbenix.Helper
{
   /// <summary>
   /// Opens the cash drawer COM port once and logs drawer open and close events from CTS pin
   /// changes.
   /// </summary>
   public static class CashDrawerHelper
   {
      private static SerialPort mySerialPort;
      private static System.Timers.Timer debounceTimer;
      private static bool lastStableCtsState;
      private static bool lastReportedCtsState;
      private static bool currentCtsState;
      private static Repository.AddData _addData;
      static Timer timer = new Timer(10000);
      private static Timer portCheckTimer;

      private static readonly object syncLock = new object();
      private static bool isCashDrawerStatusStarted = false;

      /// <summary>
      /// Opens the drawer: the drawer-kick command goes out on its port, the one watched once
      /// it is open.
      /// </summary>
      public static void Open()
      {
         try
         {
            byte[] kick = { 0x1B, 0x70, 0x00, 0x19, 0xFA };
            if (mySerialPort?.IsOpen == true)
            {
               mySerialPort.Write(kick, 0, kick.Length);
               return;
            }
            using var port = new SerialPort(GlobalInfo.CompanyInfo.CashDrawerComPort, 9600, Parity.None, 8, StopBits.One);
            port.Open();
            port.Write(kick, 0, kick.Length);
         }
         catch (Exception ex)
         {
            LogFile.Write("Open cash drawer", ex);
         }
      }

      /// <summary>
      /// Starts watching the drawer: every 10 seconds until the settings are loaded, then once
      /// when a drawer port is set.
      /// </summary>
      public static void Start()
      {
         timer.Elapsed += CashDrawerStatusTimedEvent;
         timer.Start();
      }

      public static void CashDrawerStatusTimedEvent(Object sender, ElapsedEventArgs e)
      {
         // Settings are not loaded yet, so the timer keeps firing and tries again.
         if (GlobalInfo.CompanyInfo == null)
            return;
         if (string.IsNullOrWhiteSpace(GlobalInfo.CompanyInfo.CashDrawerComPort))
         {
            timer.Stop();
            return;
         }

         // Only names starting with "COM" are tried; anything else stops polling for good.
         if (!GlobalInfo.CompanyInfo.CashDrawerComPort.StartsWith("COM"))
         {
            timer.Stop();
            return;
         }

         // The port is opened at most once per process.
         if (isCashDrawerStatusStarted)
         {
            timer.Stop();
            return;
         }

         mySerialPort = new SerialPort(GlobalInfo.CompanyInfo.CashDrawerComPort)
         {
            BaudRate = 9600,
            Parity = Parity.None,
            StopBits = StopBits.One,
            DataBits = 8,
            Handshake = Handshake.None,
            RtsEnable = true,
            DtrEnable = true
         };

         mySerialPort.PinChanged += new SerialPinChangedEventHandler(PinChanged);

         try
         {
            mySerialPort.Open();
            // Set only after Open succeeds, so a failed open is retried on the next tick.
            isCashDrawerStatusStarted = true;          
         }
         catch (Exception ex)
         {
            new View.MessageBoxCustom("Error: " + ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
            return; // Exit if the port can't be opened
         }

         lastStableCtsState = mySerialPort.CtsHolding;
         // Starting equal to the stable state means the first settled change is always logged.
         lastReportedCtsState = lastStableCtsState; // To ensure an initial state change report
         Console.WriteLine("Initial CTS state is: " + lastStableCtsState);

         // CTS must stay unchanged for 50 ms after its last flip before it counts, so contact
         // bounce makes one event.
         debounceTimer = new System.Timers.Timer(50); // 50ms debounce time
         debounceTimer.Elapsed += OnDebounceTimerElapsed;
         debounceTimer.AutoReset = false;

         // Check for port availability every second
         portCheckTimer = new System.Timers.Timer(1000);
         portCheckTimer.Elapsed += OnPortCheckTimerElapsed;
         portCheckTimer.AutoReset = true;
         portCheckTimer.Start();
         timer.Stop();
      }
      private static void OnPortCheckTimerElapsed(Object source, ElapsedEventArgs e)
      {
         try
         {
            // Try accessing a property of the serial port to check its state
            bool currentPortState = mySerialPort.CtsHolding;
         }
         catch (Exception ex)
         {
            // Handle any exceptions that indicate the port has been removed
            Console.WriteLine("COM port error: " + ex.Message);
            // After the first failure the port is no longer polled, and nothing reopens it.
            portCheckTimer.Stop();
         }
      }

      private static void PinChanged(object sender, SerialPinChangedEventArgs e)
      {
         if (e.EventType == SerialPinChange.CtsChanged)
         {
            lock (syncLock)
            {
               // Each flip restarts the 50 ms window, so only the final state after bouncing is
               // used.
               currentCtsState = mySerialPort.CtsHolding;
               debounceTimer?.Stop(); // Stop any existing timers
               debounceTimer?.Start(); // Start a new timer to hold the event for a debounce period
            }
         }
      }

      private static void OnDebounceTimerElapsed(Object source, ElapsedEventArgs e)
      {
         lock (syncLock)
         {
            if (currentCtsState != lastStableCtsState)
            {
               lastStableCtsState = currentCtsState; // Update the stable state

               if (lastStableCtsState != lastReportedCtsState)
               {
                  lastReportedCtsState = lastStableCtsState;
                  Console.WriteLine("CTS state changed, current stable state is: " + lastReportedCtsState);
                  AddEvent(lastReportedCtsState);
               }
            }
         }
      }

      private static async void AddEvent(bool status)
      {
         try
         {
            if (_addData == null)
            {
               _addData = new Repository.AddData();
            }

            // CTS held maps to event type 3 and released to 4.
            int eventTypeId = status ? 3 : 4;
            Models.SAFT.EventModel newRecord = new Models.SAFT.EventModel();
            newRecord.EventTypeID = eventTypeId;
            await _addData.EventAsync(newRecord);
         }
         catch (Exception ex)
         {
            LogFile.Write("Save cash drawer event", ex);
         }
      }
   }
}
