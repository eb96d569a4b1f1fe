/*
 * Event handlers and helpers of the main form link grid row commands, the iTrac tracker object,
 * the database log objects and the report viewer. Row commands ask the user to confirm through
 * isConfirm, change the haul or set logs, and then refresh the view through callback methods. Each
 * GPS, LED and firmware handler removes itself from its iTrac event on its first call, so one
 * request is handled once. The shared fields stringGpsRetrieve and stringGpsConfirm hold which
 * kind of string a pending fix becomes and whether to wait before asking for it. The error handler
 * and the set/haul handler both reset these fields and re-enable the buttons.
 */
namespace DrareVo
{
    using FTD2XX_NET;
    using Microsoft.Reporting.WinForms;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Speech.Recognition;
    using System.Speech.Synthesis;
    using System.Threading;
    using System.Windows.Forms;
    using JotEventArgs;

    public partial class FormMain : Form
    {
        /// <summary>
        /// Says which log a pending GPS fix will be inserted into; None means no set or haul
        /// retrieval is waiting.
        /// </summary>
        public enum StringType
        {
            Set,
            Haul,
            None
        }

        #region methods

        /// <summary>
        /// Acts only when the row's haul_set_id is non-empty, which means the haul is linked to a
        /// set. After confirmation it clears that link by haul_id and redraws the catch tab.
        /// </summary>
        private void gridHaul_CmdClearSet(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs)
        {
            if (gridHaulString.GetValue("haul_set_id", aCmdEventArgs.dataGridCellEventArgs.RowIndex).ToString().Length > 0)
            {
                // The row's haul_date is converted from UTC to the time zone id stored under
                // default_time_zone, so the prompt shows local time. An id the system does not
                // know makes FindSystemTimeZoneById throw.
                if (isConfirm(string.Format(CONFIRM_CLEAR_SET, gridHaulString.GetValue("haul_string", aCmdEventArgs.dataGridCellEventArgs.RowIndex), TimeZoneInfo.ConvertTimeFromUtc(Convert.ToDateTime(gridHaulString.GetValue("haul_date", aCmdEventArgs.dataGridCellEventArgs.RowIndex)), TimeZoneInfo.FindSystemTimeZoneById(jotDbLogDefault.Get("default_time_zone"))).ToString(DATE_FORMAT))))
                {
                    // jotDbLogSet is passed by ref, so ClearSetString can replace the form's set
                    // log object as well as update the haul.
                    jotDbLogHaul.ClearSetString(gridHaulString.GetValue("haul_id", aCmdEventArgs.dataGridCellEventArgs.RowIndex), ref jotDbLogSet);
                    tabPageCatch_DisplayCallBack();
                }
            }
        }

        /// <summary>
        /// Deletes a haul row after confirmation. The set link is cleared first, then the row is
        /// deleted by its haul_id, and the fishing-year menu is refreshed instead of only the catch
        /// tab.
        /// </summary>
        private void gridHaul_CmdDelete(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs)
        {
            if (isConfirm(string.Format(COMFIRM_DELETE_HAUL, gridHaulString.GetValue("haul_string", aCmdEventArgs.dataGridCellEventArgs.RowIndex), TimeZoneInfo.ConvertTimeFromUtc(Convert.ToDateTime(gridHaulString.GetValue("haul_date", aCmdEventArgs.dataGridCellEventArgs.RowIndex)), TimeZoneInfo.FindSystemTimeZoneById(jotDbLogDefault.Get("default_time_zone"))).ToString(DATE_FORMAT))))
            {
                jotDbLogHaul.ClearSetString(gridHaulString.GetValue("haul_id", aCmdEventArgs.dataGridCellEventArgs.RowIndex), ref jotDbLogSet);
                // int.Parse throws FormatException if the grid cell does not hold a plain integer.
                jotDbLogHaul.Delete("haul_id", int.Parse(gridHaulString.GetValue("haul_id", aCmdEventArgs.dataGridCellEventArgs.RowIndex)));
                menuComboBoxFishingYear_UpdateCallBack();
            }
        }

        private void gridHaul_CmdRefreshDisplay(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs)
        {
            tabPageCatch_DisplayCallBack();
        }

        /// <summary>
        /// Deletes a set row by set_id after confirmation, with the same local-time prompt. No haul
        /// link is cleared on this path.
        /// </summary>
        private void gridSet_CmdDelete(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs)
        {
            if (isConfirm(string.Format(COMFIRM_DELETE_SET, gridSetString.GetValue("set_string", aCmdEventArgs.dataGridCellEventArgs.RowIndex), TimeZoneInfo.ConvertTimeFromUtc(Convert.ToDateTime(gridSetString.GetValue("set_date", aCmdEventArgs.dataGridCellEventArgs.RowIndex)), TimeZoneInfo.FindSystemTimeZoneById(jotDbLogDefault.Get("default_time_zone"))).ToString(DATE_FORMAT))))
            {
                jotDbLogSet.Delete("set_id", int.Parse(gridSetString.GetValue("set_id", aCmdEventArgs.dataGridCellEventArgs.RowIndex)));
                menuComboBoxFishingYear_UpdateCallBack();
            }
        }

        /// <summary>
        /// Shows the error text, then detaches every per-request data handler so a reply that
        /// arrives late is not processed. On a Fatal error it closes and disposes the current iTrac
        /// and builds a new one. A pending set or haul retrieval is then cancelled so the buttons
        /// work again.
        /// </summary>
        private void iTrac_Error(string aMessage,JotItrac.ErrorType aErrorType)
        {
            menuStatus_SetTextCallback(aMessage);

            if (iTrac != null)
            {
                iTrac.GpsReceived -= new JotItrac.GpsReceivedEventHandler(iTrac_GpsReceivedSetHaulString);
                iTrac.GpsReceived -= new JotItrac.GpsReceivedEventHandler(iTrac_GpsReceivedStatus);
                iTrac.GpsReceived -= new JotItrac.GpsReceivedEventHandler(iTrac_GpsReceivedSample);
                iTrac.LedStatusReceived -= new JotItrac.LedStatusReceivedEventHandler(iTrac_LedStatusReceived);
                iTrac.ParameterFirmwareReceived -= new JotItrac.ParameterFirmwareReceivedEventHandler(iTrac_ParameterFirmwareReceived);
                iTrac.ParameterFirmwareReceived -= new JotItrac.ParameterFirmwareReceivedEventHandler(iTrac_SendTestMessage);
            }

            // Only a Fatal error replaces the device object. Other error types leave the existing
            // iTrac and its Error and MessageReceived handlers in place.
            if (aErrorType == JotItrac.ErrorType.Fatal)
            {
                try
                {
                    if (iTrac != null)
                    {
                        // Error and MessageReceived are detached before Close so the old instance
                        // raises nothing into this form while it shuts down.
                        iTrac.Error -= new JotItrac.ErrorEventHandler(iTrac_Error); 
                        iTrac.MessageReceived -= new JotItrac.MessageReceivedEventHandler(iTrac_MessageReceived);
                        iTrac.Close();
                        // Blocks the calling thread for one second after Close, before the finally
                        // block disposes the object.
                        Thread.Sleep(1000);
                    }
                }
                finally
                {
                    jotDump.Write($"iTrac dispose and create new");
                    if (iTrac != null)
                    {
                        iTrac.Dispose();
                    }
                    
                    // Only Error and MessageReceived are re-attached here. The GPS, LED and
                    // firmware handlers are added again by whatever code makes the next request.
                    iTrac = new JotItrac();

                    iTrac.Error += new JotItrac.ErrorEventHandler(iTrac_Error);
                    iTrac.MessageReceived += new JotItrac.MessageReceivedEventHandler(iTrac_MessageReceived);
                }
            }

            // A retrieval that is still pending when the error arrives is abandoned. The buttons
            // are enabled, stringGpsConfirm is set back to true and the switch LED flashes, as on
            // a failed fix.
            if (stringGpsRetrieve != StringType.None)
            {
                stringGpsRetrieve = StringType.None;
                buttonSetString_EnableCallback(true);
                buttonHaulString_EnableCallback(true);
                stringGpsConfirm = true;
                setHaulSwitch.SetLedFlash();
            }

            FormMain_CursorDefaultCallBack();
        }

        /// <summary>
        /// Handles one status GPS reply. A valid packet fills the satellite tab with the date, the
        /// formatted position, the satellite count, the management sub-area and the geofence name.
        /// An invalid packet sets all six fields to MSG_UNAVAILABLE.
        /// </summary>
        private void iTrac_GpsReceivedStatus(JotItrac.DataEventArgs e)
        {
            if (iTrac != null)
            {
                iTrac.GpsReceived -= new JotItrac.GpsReceivedEventHandler(iTrac_GpsReceivedStatus);
            }

            if (e.packetGps.IsValid())
            {
                menuStatus_SetTextCallback(MSG_SATELLITE_GPS_UPDATED);

                string latLongFormat = jotDbLogDefault.GetLatLongFormat();
                JotLatLongFormat jotLatLongFormat = new JotLatLongFormat();
                // double.Parse uses the current culture, so the packet's decimal format must match
                // it. The parsed values feed both the display and the area lookups.
                double latitude = double.Parse(e.packetGps.Latitude());
                double longitude = double.Parse(e.packetGps.Longitude());

                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_DATE, e.packetGps.Date());
                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_LATITUDE, jotLatLongFormat.Format(latitude.ToString(), latLongFormat));
                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_LONGITUDE, jotLatLongFormat.Format(longitude.ToString(), latLongFormat));
                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_SATELLITE_COUNT, e.packetGps.Satellites().ToString());

                string subArea = jotDbMgntArea.GetSubArea(latitude, longitude);
                // An empty string from either lookup means the point matched nothing, and it is
                // shown as MSG_UNAVAILABLE.
                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_SUB_AREA, subArea.Length > 0 ? subArea : MSG_UNAVAILABLE);
                string geofence = jotGeofence.PointInPolygon(latitude, longitude);
                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_GEOFENCE, geofence.Length > 0 ? geofence : MSG_UNAVAILABLE);
            }
            else
            {
                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_DATE, MSG_UNAVAILABLE);
                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_LATITUDE, MSG_UNAVAILABLE);
                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_LONGITUDE, MSG_UNAVAILABLE);
                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_SATELLITE_COUNT, MSG_UNAVAILABLE);
                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_SUB_AREA, MSG_UNAVAILABLE);
                tabPageSatellite_DisplayCallBack(SATELLITE_GPS_GEOFENCE, MSG_UNAVAILABLE);

                menuStatus_SetTextCallback(MSG_SATELLITE_GPS_FAILED);
            }

            FormMain_CursorDefaultCallBack();
        }

        /// <summary>
        /// Handles one sample GPS reply. It shows the date, position and sub-area (no geofence
        /// here) and sends the fix as a comma-separated record.
        /// </summary>
        private void iTrac_GpsReceivedSample(JotItrac.DataEventArgs e)
        {
            if (iTrac != null)
            {
                iTrac.GpsReceived -= new JotItrac.GpsReceivedEventHandler(iTrac_GpsReceivedSample);
            }

            if (e.packetGps.IsValid())
            {
                string latLongFormat = jotDbLogDefault.GetLatLongFormat();
                JotLatLongFormat jotLatLongFormat = new JotLatLongFormat();

                tabPageSatellite_DisplayCallBack(SATELLITE_SAMPLE_DATE, e.packetGps.Date());
                // Unlike the status handler, the raw latitude and longitude strings from the
                // packet go straight to the formatter.
                tabPageSatellite_DisplayCallBack(SATELLITE_SAMPLE_LATITUDE, jotLatLongFormat.Format(e.packetGps.Latitude(), latLongFormat));
                tabPageSatellite_DisplayCallBack(SATELLITE_SAMPLE_LONGITUDE, jotLatLongFormat.Format(e.packetGps.Longitude(), latLongFormat));

                string subArea = jotDbMgntArea.GetSubArea(double.Parse(e.packetGps.Latitude()), double.Parse(e.packetGps.Longitude()));
                tabPageSatellite_DisplayCallBack(SATELLITE_SAMPLE_SUB_AREA, subArea.Length > 0 ? subArea : MSG_UNAVAILABLE);

                // The record is marker,date,latitude,longitude,speed,heading. With WAYPOINT_SAMPLE
                // as the marker, for example, it reads
                // WAYPOINT_SAMPLE,<date>,<lat>,<long>,<speed>,<heading>.
                string data = string.Format("{0},{1},{2},{3},{4},{5}", JotItrac.WAYPOINT_SAMPLE, e.packetGps.Date(), e.packetGps.Latitude(), e.packetGps.Longitude(), e.packetGps.Speed(), e.packetGps.Heading());

                if (iTrac != null)
                {
                    iTrac.Send(new List<string> { "gpsitrac@trapvendor.example" }, new List<string> { }, JotItrac.EMAIL_SET_HAUL, data);
                }

                menuStatus_SetTextCallback(MSG_SATELLITE_SAMPLE_SENT);
            }
            else
            {
                tabPageSatellite_DisplayCallBack(SATELLITE_SAMPLE_DATE, MSG_UNAVAILABLE);
                tabPageSatellite_DisplayCallBack(SATELLITE_SAMPLE_LATITUDE, MSG_UNAVAILABLE);
                tabPageSatellite_DisplayCallBack(SATELLITE_SAMPLE_LONGITUDE, MSG_UNAVAILABLE);
                tabPageSatellite_DisplayCallBack(SATELLITE_SAMPLE_SUB_AREA, MSG_UNAVAILABLE);

                menuStatus_SetTextCallback(MSG_SATELLITE_GPS_FAILED);
            }

            FormMain_CursorDefaultCallBack();
        }

        /// <summary>
        /// Finishes the request started by stringGpsGet. A valid fix is inserted into the haul or
        /// set log, chosen by stringGpsRetrieve, and sent as a waypoint record. It updates the
        /// fishing-assign year and lights the switch LED. An invalid fix redraws the catch tab and
        /// flashes the LED.
        /// </summary>
        private void iTrac_GpsReceivedSetHaulString(JotItrac.DataEventArgs e)
        {
            if (iTrac != null)
            {
                iTrac.GpsReceived -= new JotItrac.GpsReceivedEventHandler(iTrac_GpsReceivedSetHaulString);
            }

            if (e.packetGps.IsValid())
            {
                // Insert returns the new string number. It stays 0 when stringGpsRetrieve is
                // neither Haul nor Set.
                int stringNumber = 0;

                if (stringGpsRetrieve == StringType.Haul) { stringNumber = jotDbLogHaul.Insert(e.packetGps); }
                if (stringGpsRetrieve == StringType.Set) { stringNumber = jotDbLogSet.Insert(e.packetGps); }

                // Any state other than Haul is sent with the WAYPOINT_SET marker.
                string data = string.Format("{0},{1},{2},{3},{4},{5}",
                    stringGpsRetrieve == StringType.Haul ? JotItrac.WAYPOINT_HAUL : JotItrac.WAYPOINT_SET,
                    e.packetGps.Date(),
                    e.packetGps.Latitude(),
                    e.packetGps.Longitude(),
                    e.packetGps.Speed(),
                    e.packetGps.Heading()
                );


                if (iTrac != null)
                {
                    iTrac.Send(new List<string> { "gpsitrac@trapvendor.example" }, new List<string> { }, JotItrac.EMAIL_SET_HAUL, data);
                }

                // The year comes from the GPS packet, not from the local clock.
                menuComboBoxFishingAssignYear_UpdateCallBack(e.packetGps.Year().ToString());
                // For a haul recorded as string 7 the status reads "<local date>  Added Haul
                // string 7". The date is the packet time converted by GetTimeZoneDate.
                menuStatus_SetTextCallback(string.Format("{0}  Added {1} string {2}", jotDbLogDefault.GetTimeZoneDate(e.packetGps.DateTime()).ToString(DATE_FORMAT), stringGpsRetrieve == StringType.Set ? "Set" : "Haul", stringNumber));
                setHaulSwitch.SetLedOn();
            }
            else
            {
                tabPageCatch_DisplayCallBack();
                menuStatus_SetTextCallback(MSG_SATELLITE_GPS_FAILED);
                setHaulSwitch.SetLedFlash();
            }

            // Runs on both branches, so every reply, good or bad, clears the pending state and
            // re-enables both buttons.
            stringGpsRetrieve = StringType.None;
            stringGpsConfirm = true;
            buttonSetString_EnableCallback(true);
            buttonHaulString_EnableCallback(true);
            FormMain_CursorDefaultCallBack();
        }

        /// <summary>
        /// Handles one LED status reply and shows the power, GPS and satellite indicators.
        /// </summary>
        private void iTrac_LedStatusReceived(JotItrac.DataEventArgs e)
        {
            if (iTrac != null)
            {
                iTrac.LedStatusReceived -= new JotItrac.LedStatusReceivedEventHandler(iTrac_LedStatusReceived);
            }

            tabPageSatellite_DisplayCallBack(SATELLITE_STATUS_POWER, e.packetLed.Power());
            tabPageSatellite_DisplayCallBack(SATELLITE_STATUS_GPS, e.packetLed.GPS());
            tabPageSatellite_DisplayCallBack(SATELLITE_STATUS, e.packetLed.Satellite());

            menuStatus_SetTextCallback(MSG_SATELLITE_STATUS_UPDATED);
            FormMain_CursorDefaultCallBack();
        }

        /// <summary>
        /// Splits an incoming message into lines. items[0] is checked for one of two sender
        /// strings, items[2] gives the subject, and lines from index 4 onward are joined with CRLF
        /// to make the body. Messages from other senders are ignored. An empty message only sets
        /// the MSG_NOTICE_FINISH status.
        /// </summary>
        private void iTrac_MessageReceived(string aMessage)
        {
            if (aMessage.Length > 0)
            {
                // StringSplitOptions.None keeps empty lines, so the indexes stay fixed. For
                // example, "A\r\nB\r\nS\r\n\r\nx\ny" gives A, B, S, "", x, y, and the body becomes
                // "x\r\ny".
                string[] items = aMessage.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

                // Notices from this sender have the notice and test subject markers removed, are
                // stored, and are answered with an "Ack" message. The reply subject is the
                // original subject line with EMAIL_SUBJECT removed.
                if (items[0].Contains("prawnNotice@trapvendor.example"))
                {
                    string message = items[2].Replace(JotItrac.EMAIL_SUBJECT_NOTICE, "").Replace(JotItrac.EMAIL_SUBJECT_TEST, "");
                    string body = "";

                    for (int i = 4; i < items.Length; i++)
                    {
                        // The separator is added only after the first line, so the body has no
                        // leading CRLF.
                        if (body.Length > 0)
                        {
                            body = string.Format("{0}\r\n{1}", body, items[i]);
                        }
                        else
                        {
                            body = items[i];
                        }
                    }


                    jotDbNotice.Insert(message, body);
                    
                    if (iTrac != null)
                    {
                        iTrac.Send(new List<string> { "gpsitrac@trapvendor.example" }, new List<string> { }, items[2].Replace(JotItrac.EMAIL_SUBJECT, ""), "Ack");
                    }

                    tabPageNotice_DisplayCallBack();

                    // The return stops a message that matched the first sender from being checked
                    // against the second.
                    return;
                }

                // Messages from this second sender have the test and EMAIL_SUBJECT markers removed
                // and are trimmed. They are stored and shown but get no acknowledgement.
                if (items[0].Contains("gps@trapvendor.example"))
                {
                    string message = items[2].Replace(JotItrac.EMAIL_SUBJECT_TEST, "").Replace(JotItrac.EMAIL_SUBJECT, "").Trim();
                    string body = "";

                    for (int i = 4; i < items.Length; i++)
                    {
                        if (body.Length > 0)
                        {
                            body = string.Format("{0}\r\n{1}", body, items[i]);
                        }
                        else
                        {
                            body = items[i];
                        }
                    }

                    jotDbNotice.Insert(message, body);
                    tabPageNotice_DisplayCallBack();

                    return;
                }
            }
            else
            {
                menuStatus_SetTextCallback(MSG_NOTICE_FINISH);
            }
        }

        /// <summary>
        /// Handles one firmware parameter reply and shows the model, major, minor and internal
        /// version numbers.
        /// </summary>
        private void iTrac_ParameterFirmwareReceived(JotItrac.DataEventArgs e)
        {
            if (iTrac != null)
            {
                iTrac.ParameterFirmwareReceived -= new JotItrac.ParameterFirmwareReceivedEventHandler(iTrac_ParameterFirmwareReceived);
            }

            tabPageSatellite_DisplayCallBack(SATELLITE_VERSION_MODEL, e.packetParameter.VersionModel().ToString());
            tabPageSatellite_DisplayCallBack(SATELLITE_VERSION_MAJOR, e.packetParameter.VersionMajor().ToString());
            tabPageSatellite_DisplayCallBack(SATELLITE_VERSION_MINOR, e.packetParameter.VersionMinor().ToString());
            tabPageSatellite_DisplayCallBack(SATELLITE_VERSION_INTERNAL, e.packetParameter.VersionInternal().ToString());

            menuStatus_SetTextCallback(MSG_SATELLITE_FIRMWARE_VERSION_UPATED);
            FormMain_CursorDefaultCallBack();
        }

        /// <summary>
        /// Also subscribes to ParameterFirmwareReceived, one-shot. It sends a test message whose
        /// subject is "Test - " plus local time in yyyy-MMM-dd hh:mm tt form (12-hour clock with
        /// AM/PM) and whose body is model-major.minor.internal.
        /// </summary>
        private void iTrac_SendTestMessage(JotItrac.DataEventArgs e)
        {
            if (iTrac != null)
            {
                iTrac.ParameterFirmwareReceived -= new JotItrac.ParameterFirmwareReceivedEventHandler(iTrac_SendTestMessage);
                iTrac.Send(new List<string> { "gpsitrac@trapvendor.example" }, new List<string> { }, $"Test - {DateTime.Now.ToString("yyyy-MMM-dd hh:mm tt")}", $"{e.packetParameter.VersionModel()}-{e.packetParameter.VersionMajor()}.{e.packetParameter.VersionMinor()}.{e.packetParameter.VersionInternal()}");
            }
        }

        /// <summary>
        /// Database errors only appear in the status text. Nothing else reacts to them.
        /// </summary>
        private void jotDb_Error(string aMessage)
        {
            menuStatus_SetTextCallback(aMessage);
        }

        private void jotSpeech_SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
        {

        }
        
        /// <summary>
        /// Rebuilds the report each time. The viewer is hidden and its data sources are cleared,
        /// and only the "Prawn Log" choice makes it visible again. That choice uses the embedded
        /// ReportCatch layout fed by the haul log rows under the name DataSetJotDb_Haul. Any other
        /// menu text leaves the viewer hidden and empty.
        /// </summary>
        private void reportViewer_Run()
        {
            reportViewer.Visible = false;
            reportViewer.LocalReport.DataSources.Clear();

            switch (menuReportComboBox.Text)
            {
                case "Prawn Log":
                    reportViewer.Visible = true;
                    reportViewer.LocalReport.ReportEmbeddedResource = "DrareVo.ReportCatch.rdlc";
                    // The data source name has to match the dataset name that the embedded RDLC
                    // layout expects.
                    reportViewer.LocalReport.DataSources.Add(new ReportDataSource("DataSetJotDb_Haul", jotDbLogHaul.Get()));
                    reportViewer.RefreshReport();
                    break;
            }

            if (reportViewer.Visible)
            {
                reportViewer.RefreshReport();
            }
        }

        private void reportViewer_Load(object sender, EventArgs e)
        {
            reportViewer_Run();    
        }

        /// <summary>
        /// A refresh from the viewer rebuilds the data sources through reportViewer_Run, as on
        /// first load.
        /// </summary>
        private void reportViewer_ReportRefresh(object sender, CancelEventArgs e)
        {
            reportViewer_Run();
        }

        /// <summary>
        /// Turns a hardware switch press into a form key-up event. stringGpsConfirm is set to false
        /// first, so if that key starts stringGpsGet, the request waits six seconds.
        /// </summary>
        private void switch_KeyPressed(object sender, JotHotKeySwitchPressedEventArgs e)
        {
            stringGpsConfirm = false;
            FormMain_KeyUp(sender, new KeyEventArgs(e.Key));
        }

        /// <summary>
        /// Sets the set-flash LED and marks the pending fix as a set. The state must be set before
        /// stringGpsGet because the reply handler reads it.
        /// </summary>
        private void stringSet()
        {
            setHaulSwitch.SetLedFlashSet();
            stringGpsRetrieve = StringType.Set;
            stringGpsGet();
        }

        /// <summary>
        /// Same as stringSet, but for a haul, with the haul LED pattern.
        /// </summary>
        private void stringHaul()
        {
            setHaulSwitch.SetLedFlashHaul();
            stringGpsRetrieve = StringType.Haul;
            stringGpsGet();
        }

        /// <summary>
        /// Starts a GPS request. It shows the wait cursor and disables both string buttons until
        /// the reply handler or the error handler re-enables them.
        /// </summary>
        private void stringGpsGet()
        {
            FormMain_CursorWaitCallBack();
            buttonSetString_EnableCallback(false);
            buttonHaulString_EnableCallback(false);
            menuStatus_SetTextCallback(MSG_SATELLITE_GPS_GET);

            // stringGpsConfirm is false after a switch press. The six-second sleep blocks the
            // calling thread before the request is sent.
            if (!stringGpsConfirm)
            {
                Thread.Sleep(6000);
            }

            if (iTrac != null)
            {
                // Removing the handler before adding it keeps exactly one copy attached, even if
                // an earlier request never got a reply.
                iTrac.GpsReceived -= new JotItrac.GpsReceivedEventHandler(iTrac_GpsReceivedSetHaulString);
                iTrac.GpsReceived += new JotItrac.GpsReceivedEventHandler(iTrac_GpsReceivedSetHaulString);
                iTrac.RequestGps();
            }
        }

        /// <summary>
        /// Shows a modal confirmation and returns the user's answer. The speech-capable form is
        /// used when the speech menu item text is exactly "Speech Turn Off". The using block
        /// disposes the form after IsConfirm has been read.
        /// </summary>
        private bool isConfirm(string aMessage)
        {
            bool result = false;

            using (JotFormConfirm jotFormConfirm = menuFileSpeech.Text == "Speech Turn Off" ? new JotFormConfirmSpeech() : new JotFormConfirm())
            {
                jotFormConfirm.GetConfirmation(aMessage);
                result = jotFormConfirm.IsConfirm;
            }

            return result;
        }

        /// <summary>
        /// Signature for a callback that writes one named field value on the satellite tab.
        /// </summary>
        private delegate void SetControlCallbackDataGridSatellite(string aField, string aValue);

        /// <summary>
        /// Parameterless signature for a callback that redraws the notice tab.
        /// </summary>
        private delegate void SetControlCallbackTagPageNotice();

        #endregion
    }
}
