/*
 * Builds the help page, the notice viewer, the satellite page and the settings page of the main
 * form, and handles their buttons and tab entries. The help page is one HTML string handed to a
 * web browser control. Notices are read from and deleted through jotDbNotice. Satellite buttons
 * clear their grid fields, subscribe one reply handler on iTrac and send a request, and the reply
 * comes back later through that event. The Enter handlers share tabPageEntered, and tabPage_Leave
 * clears it, so a page reloads once per visit; the CallBack methods use Invoke so they can be
 * called off the UI thread.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Speech.Synthesis;
using System.IO.Ports;
using System.Configuration.Install;
using System.Data.OleDb;
using Microsoft.Reporting.WinForms;
using ADOX;
using Ionic.Zlib;
using FTD2XX_NET;
using JotEventArgs;

namespace DrareVo
{
public partial class FormMain : Form
{
  /// <summary>
  /// Sets up the help browser and fills it with a fixed HTML document built in memory; nothing is
  /// read from disk or the network. The page has numbered steps, bulleted lists and tables. The
  /// last table lists every field by page, with an Edit column saying whether the user may change
  /// it.
  /// </summary>
  private void tabPageHelp_Load() {
    // Turning off file drop, the context menu and browser shortcuts keeps the user from leaving or
    // reloading the in-memory help page through browser controls.
    tabPageHelpWebBrowser.AllowWebBrowserDrop         = false;
    tabPageHelpWebBrowser.IsWebBrowserContextMenuEnabled    = false;
    tabPageHelpWebBrowser.WebBrowserShortcutsEnabled  = false;
    // Keeps script error dialogs from popping up over the help text if the embedded browser
    // reports one.
    tabPageHelpWebBrowser.ScriptErrorsSuppressed      = true;
    // The document is joined with + and includes runtime calls, so it is rebuilt each time this
    // method runs. Convert.ToString(bool) gives "True" or "False", so an Edit cell shows the word
    // True for fields the user can change, such as Comment, and False for generated fields, such
    // as Set String.
    string html =
      "<html>"           +
      "<body>"           +
      "<p><font size= '5'><b> DrareVo - Help Information</b></font></p>"        +
      "<p></p><br><br>"        +
      "<p><font size= '4'><b>Set up program</b></font></p>"            +
      "<OL>"                                                           +
      "<LI> Using the mouse, click on the Setting page."               +
      "<LI> Enter your V.R.N. (formerly CFV)."                         +
      "<LI> Enter your F.I.N. (Vessel master Fisher Identification Number)."    +
      "<LI> Enter values for the other fields. These fields are the default values assigned to a Set and Haul string record." +
      "</OL>"                                                          +
      "<p></p><br><br>"        +
      "<p><font size= '4'><b>Three methods to send a Set and Haul String</b></font></p>"            +
      "<OL>"            +
      "<LI>Use the keyboard, press 'F5' for a Set string and 'F8' for a Haul string. To confirm press 'Y' to send or 'N' to cancel."      +
      "<LI>Use the mouse, click either the 'Set String (F5 key)' or the 'Haul String (F8 key)' button. To confirm click either the 'Yes' or 'No' button."       +
      "<LI>Use the external Set Haul switch, push either the Set or Haul button."       +
      "</OL>"            +
      "<p></p><br><br>"        +
      "<p><font size= '4'><b>External Set and Haul Switch</b></font></p>"         +
      "<p>Push the Set button to record and transmit a Set string. The Set LED starts flashing up to a minute until:" +
      "<UL>" +
      "<LI>Both LEDs turns on indicating a recorded Set has been transmitted." +
      "<LI>Both LEDs flashes indicating a satellite transmission failed. Check satellite unit is on, connected to the PC, and has a clear view of the sky, then try again." +
      "</UL>" +
      "</p>" +
      "<p>Push the Haul button to record and transmit a Haul string. The Haul LED flashing up to a minute until:" +
      "<UL>" +
      "<LI>Both LEDs turns on indicating a recorded Haul has been transmitted." +
      "<LI>Both LEDs flashes indicating a satellite transmission failed. Check satellite unit is on, connected to the PC, and has a clear view of the sky, then try again." +
      "</UL>" +
      "</p>" +
      "<p>If both Set and Haul LED lights keeps flashing after pushing one of the buttons, check the program is running and the satellite is connected, then try again. If problem persists try closing and restarting the program or rebooting the PC. Also, close other GPS or Satellite programs that may be causing a conflict.</p>" +
      "<table border='1'>" +
      "<tr>" +
      "<th>Set LED</th>" +
      "<th>Haul LED</th>" +
      "<th>Description</th>" +
      "</tr>" +
      "<tr>" +
      "<td><b>Off</b></td>" +
      "<td><b>Off</b></td>" +
      "<td>Switch is off, check the following:" +
      "<UL>" +
      "<LI>External switch USB cable is connected to the computer." +
      "<LI>Computer is on and not in Sleep or Hibernate mode." +
      "<LI>Computer is not running a screen saver." +
      "<LI>DrareVo is the active running program (by clicking the mouse on the program)." +
      "<LI>Shutdown any other GPS or Satellite program that may be conflicting with the program." +
      "</UL>" +
      "</td>" +
      "</tr>" +
      "<tr>" +
      "<td><b>On</b></td>" +
      "<td><b>On</b></td>" +
      "<td>Switch is ready.</td>" +
      "</tr>" +
      "<tr>" +
      "<td><b>Flashing</b></td>" +
      "<td><b>Off</b></td>" +
      "<td>Set button has been pushed and transmitting data.</td>" +
      "</tr>" +
      "<tr>" +
      "<td><b>Off</b></td>" +
      "<td><b>Flashing</b></td>" +
      "<td>Haul button has been pushed and transmitting data.</td>" +
      "</tr>" +
      "</tr>" +
      "<tr>" +
      "<td><b>Flashing</b></td>" +
      "<td><b>Flashing</b></td>" +
      "<td>Failed to transmit Set or Haul string data.</td>" +
      "</tr>" +
      "</table>" +
      "<p></p><br><br>"        +
      "<p><font size= '4'><b>Manually entering and sending a Set and Haul String</b></font></p>"            +
      "<OL>"            +
      "<LI>Using the mouse, click File, click Add String."     +
      "<LI>Enter the date and time, latitude, and longitude values." +
      "<LI>Click either the Add Set String button or Add Haul String button. A message will appear if the latitude longitude position is not in a sub-area, revise the position and try clicking the Add button again." +
      "</OL>"            +
      "<p></p><br><br>"        +
      "<p><font size= '4'><b>Assign Set to Haul String</b></font></p>"            +
      "<p>" +
      "This is an optional step to assign a Set string to a Haul string to calculate the soak time. Note, this procedure is not required for the creation of a DFO export file." +
      "</p>" +
      "<p>To assign a Set:</p>" +
      "<OL>" +
      "<LI>Click on the Log page, click on the Haul Set (Assign) page." +
      "<LI>Under the Set String page, using the left mouse button click on the Set string record to be assigned." +
      "<LI>Holding down the mouse left button drag the cursor across to the Haul Set (Assign) page." +
      "<LI>Move the cursor to the Haul string record you want to assign and release the left mouse button." +
      "</OL>" +
      "<p>To clear an assigned Set:</p>" +
      "<OL>" +
      "<LI>Click on the Log page, click on the Haul Set (Assign) page." +
      "<LI>Click on the 'Clear Set' button to remove the assigned Set." +
      "</OL>" +
      "<p></p><br><br>" +
      "<p><font size= '4'><b>Notice</b></font></p>" +
      "<p>" +
      "Disclaimer: The closure notices are provided in good faith for the interest and convenience of the fisher. Harbourline Systems Inc. makes no representations as to, and does not warrant, the accuracy or completeness of any electronic data; you should confirm all information before making any decisions based on it." +
      "</p>" +
      "To display a notice:</p>" +
      "<OL>"     +
      "<LI>Using the mouse, click on the Notice page." +
      "<LI>Click on the date field to drop down a list of notice dates." +
      "<LI>Click one of the  dates to display the notice." +
      "<LI>Use the scroll bar on the right to navigate thru the text." +
      "</OL>"     +
      "<p>To get a notice:</p>" +
      "<p>When iTrac receives a notice, the Message blue LED turns on indicating a notice is ready to be retrieved to the computer.<p>" +
      "<OL>"     +
      "<LI>Using the mouse, click on the Notice page." +
      "<LI>Click on the 'Check for new notice' button." +
      "</OL>"      +
      "<p>To remove a notice:</p>" +
      "<OL>"     +
      "<LI>Using the mouse, click on the Notice page" +
      "<LI>Display the notice to be removed." +
      "<LI>Click the 'Remove notice' button." +
      "<LI>Confirm to delete the notice by clicking either 'Yes' or 'No' button." +
      "</OL>" +
      "<p></p><br><br>"        +
      "<p><font size= '4'><b>Fishing Year</b></font></p>"            +
      "<p>Only one year of fishing can be displayed at a time. Note, adding a Set or Haul string will automatically force the program to switch to the current year. To view another fishing year:" +
      "<OL>" +
      "<LI>Using the mouse, click on the fishing year field to display a drop down list." +
      "<LI>Click on the year to display." +
      "</OL>" +
      "</p>" +
      "<p></p><br><br>"        +
      "<p><font size= '4'><b>Backup Database</b></font></p>"            +
      "<p>Backup the Set and Haul records to an external drive (USB stick or SD card) at least once a day.</p>"                 +
      "<p>To backup:<OL>" +
      "<LI>Using the mouse, click File, click Backup." +
      "<LI>On the Browse for Folder dialog page, click computer and the drive to indicate where the backup file will be saved." +
      "<LI>Click OK to proceed."     +
      "</OL></p>"      +
      "<p></p><br><br>"        +
      "<p><font size= '4'><b>Export File</b></font></p>"            +
      "<p>To meet DFO data requirements ensure these fields are filled for each Haul string:</p>"               +
      "<UL>" +
      "<LI>V.R.N. of vessel (formerly CFV), assigned from the default VRN value." +
      "<LI>Vessel master Fisher Identification Number, assigned from the default F.I.N. value." +
      "<LI>Minimum depth of the set, assigned from the default depth minimum  value." +
      "<LI>Maximum depth of the set, assigned from the default depth maximum value." +
      "<LI>Number of traps pulled, assigned from the default number of traps per string value."      +
      "<LI>Soak duration in hours e.g. 12; 24; 72 ... etc., assigned from the default soak time value. The soak time is recalculated when a Set string is assigned to the Haul string." +
      "<LI>Number tunnels, most common traps 1, 2 and 3." +
      "<LI>Number of traps, most common type 1, 2, and 3." +
      "<LI>Trap type, most common trap type. Use the Trap Type Table in the Setting page to determine type." +
      "</UL>" +
      "<p>To create a DFO export file:" +
      "<OL>" +
      "<LI>Using the mouse, click File, click Export." +
      "<LI>Select the fishing year to export." +
      "<LI>On the Browse for Folder dialog page, click computer and the drive to indicate where the export file will be saved." +
      "<LI>Click Export button to proceed." +
      "</OL>" +
      "</p>" +
      "<p></p><br><br>" +
      "<p><font size= '4'><b>Special Keys and Buttons For Data Entry</b></font></p>"    +
      "<p>To enter a value for a field use the mouse to click on the field or use the Tab (key) to navigate to the field. Type in the value and hit the Tab key to save the changes. If a red dot appears next to the field, this indicates an invalid value that has not been saved. Using the mouse move the cursor over the red dot to display the error message, and make the necessary corrections</p>" +
      "<br>" +
      "<table border='1'>"            +
      "<tr>"            +
      "<th>Keys and Buttons</th>"        +
      "<th>Description</th>" +
      "</tr>"            +
      "<tr>"            +
      "<td><b>Tab</b></td>"                   +
      "<td>Move to next field and save field changes.</td>"            +
      "</tr>"            +
      "<tr>"            +
      "<td><b>Shift</b> + <b>Tab</b></td>"                   +
      "<td>Move to previous field and save field changes.</td>"            +
      "</tr>"            +
      "<tr>"            +
      "<td><b>F4</b></td>"               +
      "<td>Display list from combo box field</td>"         +
      "</tr>"            +
      "<tr>"            +
      "<td><b>Esc</b></td>"              +
      "<td>Undo field changes before hitting <b>Tab</b> key</td>" +
      "</tr>"            +
      "<tr>"            +
      "<td><b>Delete</b></td>"           +
      "<td>Delete field content.</td>"          +
      "<td></td>"       +
      "</tr>"           +
      "<tr>"            +
      "<td><b>Backspace</b></td>"        +
      "<td>Delete character(s) in field</td>" +
      "</tr>" +
      "<tr>"      +
      "<td><b>Home</b></td>"       +
      "<td>Jump to first field in the row</td>" +
      "</tr>" +
      "<tr>"      +
      "<td><b>End</b></td>"        +
      "<td>Jump to last field in the row</td>" +
      "</tr>" +
      "</table>" +

      "<p></p><br><br>" +
      "<p><font size= '4'><b>Fields</b></font></p>"    +
      "<table border='1'>"      +
      "<tr>" +
      "<th>Page</th>" +
      "<th>Field Name</th>" +
      "<th>Description</th>" +
      "<th>Edit</th>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Set String</td>"      +
      "<td>Set Date (24 hour)</td>"  +
      "<td>Date and time string was set.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>"  +
      "<td>Log Set String</td>" +
      "<td>Set String</td>"  +
      "<td>Set string number is automatically generated.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>"  +
      "<td>Log Set String</td>" +
      "<td>Latitude</td>"          +
      "<td>Latitude position where string was set.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Set String</td>" +
      "<td>Longitude</td>"          +
      "<td>Longitude position where string was set.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Set String</td>" +
      "<td>Sub-area</td>"          +
      "<td>Sub-area where string was set.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Set String</td>" +
      "<td>Assigned</td>"          +
      "<td>If checked indicates Set string has been assigned to a Haul string.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Set String</td>" +
      "<td>Comment</td>"          +
      "<td>Record notes about the Set string such as location name.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Set String</td>" +
      "<td>Record Created</td>"          +
      "<td>String created manually or from a satellite gps location.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Set String</td>"      +
      "<td>Delete Button</td>"       +
      "<td>Click on delete button to remove a string record.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Location</td>"   +
      "<td>Haul Date (24 hour)</td>"     +
      "<td>Date and time when string was hauled.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Location</td>" +
      "<td>Haul String</td>"     +
      "<td>Haul string number is automatically generated</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Location</td>" +
      "<td>Latitude</td>"          +
      "<td>Latitude position where string was hauled.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Location</td>" +
      "<td>Longitude</td>"          +
      "<td>Longitude position where string was hauled.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Location</td>" +
      "<td>Sub-area</td>"          +
      "<td>Sub-area where string was hauled.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Location</td>" +
      "<td>Depth Minimum (fathoms)</td>"      +
      "<td>Minimum depth of the set, assigned from the default depth minimum value.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Location</td>" +
      "<td>Depth Maximum (fathoms)</td>"      +
      "<td>Maximum depth of the set, assigned from the default depth maximum value.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Location</td>" +
      "<td>No. of Traps</td>"      +
      "<td>Number of traps pulled, assigned from the default number of traps per string value.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Location</td>" +
      "<td>Soak Time (hours)</td>"        +
      "<td>Soak duration in hours e.g. 12; 24; 72 ... etc., assigned from the default soak time value. The soak time is recalculated when a Set string is assigned to the Haul string.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Set (Assign)</td>"  +
      "<td>Haul Date (24 hour)</td>"     +
      "<td>Date and time when string was hauled.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Set (Assign)</td>"  +
      "<td>Haul String</td>"             +
      "<td>Haul string number is automatically generated</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Set (Assign)</td>"  +
      "<td>Set Date (24 hour)</td>"      +
      "<td>The Set string date that was assigned to this Haul string.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Set (Assign)</td>" +
      "<td>Set String</td>"     +
      "<td>The Set string number that was assigned to this Haul string.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Set (Assign)</td>" +
      "<td>Set Latitude</td>"          +
      "<td>The Set string latitude position that was assigned to this Haul string.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Set (Assign)</td>" +
      "<td>Set Longitude</td>"          +
      "<td>The Set string longitude position that was assigned to this Haul string.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Set (Assign)</td>" +
      "<td>Comment</td>"          +
      "<td>Record notes about the Haul string such as location name.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Haul Set (Assign)</td>" +
      "<td>Clean Set Button</td>"          +
      "<td>Clear the Set that was assigned to this Haul string.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Prawn)</td>"        +
      "<td>Haul Date (24 hour)</td>"      +
      "<td>Date and time when string was hauled.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Prawn)</td>" +
      "<td>Haul String</td>"      +
      "<td>Haul string number is automatically generated</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Prawn)</td>" +
      "<td>Catch Weight Unit</td>"          +
      "<td>Prawn weight unit in <b>LB</b> (Pound) or <b>KG</b> (Kilogram), assigned from the default Catch Weight Unit value.</td>" +
      "<td>" + Convert.ToString(true)  + "</td>" +
      "</tr>" +
      "<tr>"  +
      "<td>Log Catch (Prawn)</td>" +
      "<td>Mixed Whole Prawn</td>"          +
      "<td>Record as whole weights only.<br>" +
      "This is a not total column, DO NOT fill in the whole weight if your product has already been recorded in the freezer weight section. Only product in addition to your feezer weight should be recorded here.<br>" +
      "For tailed prawns, <b>multiply weight by 2</b> and enter under Whole Prawn Weight.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>"  +
      "<td>Log Catch (Prawn)</td>" +
      "<td>Freezer Boats Medium 34-42/KG</td>" +
      "<td>Record sizes by weight - For use by Freezer Boats.<br>" +
      "Use as a guideline the specified counts per kilogram for each size class eg 15 - 18 pieces per KG.<br>" +
      "These columns are provided for convenience of freezer boats who can easily count the number of 1 kg boxes and write the number in the appropriate size column.<br>"  +
      "</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "</tr>"  +
      "<td>Log Catch (Prawn)</td>" +
      "<td>Freezer Boats Large 25-24/KG</td>" +
      "</tr>" +
      "</tr>"  +
      "<td>Log Catch (Prawn)</td>" +
      "<td>Freezer Boats X-Large 19-24/KG</td>" +
      "</tr>" +
      "</tr>"  +
      "<td>Log Catch (Prawn)</td>" +
      "<td>Freezer Boats Jumbo 15-18/KG</td>" +
      "</tr>" +
      "</tr>"  +
      "<td>Log Catch (Prawn)</td>" +
      "<td>Freezer Boats S-Jumbo < 15/KG</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Other)</td>"        +
      "<td>Haul Date (24 hour)</td>"      +
      "<td>Date and time when string was hauled.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Other)</td>"        +
      "<td>Haul String</td>"              +
      "<td>Haul string number is automatically generated.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Other)</td>"        +
      "<td>Dock Shrimp (coonstripe)</td>"              +
      "<td>Record as whole weights (also known as coonstripe shrimp).</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Other)</td>"        +
      "<td>Humpback Shrimp (king)</td>"              +
      "<td>Record as whole weights (also known as king shrimp.)</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Other)</td>"        +
      "<td>Octopus Released (number)</td>"              +
      "<td>For each string of gear record the total number of released.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Other)</td>" +
      "<td>Octopus Released (weight)</td>"              +
      "<td>For each string of gear record the total weight released.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Other)</td>"        +
      "<td>Octopus Kept (number)</td>"              +
      "<td>For each string of gear record the total number kept.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Other)</td>" +
      "<td>Octopus Kept (weight)</td>"              +
      "<td>For each string of gear record the total weight kept.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Catch (Other)</td>"        +
      "<td>Octopus Weight</td>"         +
      "<td>Octopus weight unit in <b>LB</b> (Pound) or <b>KG</b> (Kilogram).</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Trap</td>"                 +
      "<td>Haul Date (24 hour)</td>"      +
      "<td>Date and time when string was hauled.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Trap</td>"                 +
      "<td>Haul String</td>"              +
      "<td>Haul string number is automatically generated.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>"  +
      "<td>Log Trap</td>"                 +
      "<td>Tunnel 1, 2, 3</td>"              +
      "<td>Number tunnels, most common trap.</td>" +
      "<td>" + Convert.ToString(true)  + "</td>" +
      "</tr>" +
      "<tr>"  +
      "<td>Log Trap</td>"                 +
      "<td>Traps 1, 2, 3</td>"              +
      "<td>Number of traps, most common type</td>" +
      "<td>" + Convert.ToString(true)  + "</td>" +
      "</tr>" +
      "<tr>"  +
      "<td>Log Trap</td>"                 +
      "<td>Type 1, 2, 3</td>"              +
      "<td>Trap type, most common trap type. Use the Trap Type Table in the Setting page to determine type.</td>"  +
      "<td>" + Convert.ToString(true) + "</td>"  +
      "</tr>"            +
      "<tr>"             +
      "<td>Log Vessel</td>"              +
      "<td>Haul Date (24 hour)</td>"     +
      "<td>Date and time when string was hauled.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Vessel</td>"              +
      "<td>Haul String</td>"             +
      "<td>Haul string number is automatically generated.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Vessel</td>"              +
      "<td>V.R.N.</td>"                  +
      "<td>V.R.N. of vessel (formerly CFV), assigned from the default VRN value.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Vessel</td>"              +
      "<td>F.I.N.</td>"                  +
      "<td>Vessel master Fisher Identification Number, assigned from the default F.I.N. value.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Vessel</td>"              +
      "<td>Record Created</td>"          +
      "<td>String created manually or from a satellite gps location.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Log Vessel</td>"              +
      "<td>Delete Button</td>"           +
      "<td>Click on delete button to remove a string record.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>"                 +
      "<td>V.R.N.</td>"                  +
      "<td>The default value for V.R.N. of vessel (formerly CFV).</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>"                 +
      "<td>F.I.N.</td>"                  +
      "<td>The default value for the Vessel master Fisher Identification Number.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>"                 +
      "<td>Catch Weight</td>"            +
      "<td>The default value for the prawn weight unit in <b>LB</b> (Pound) or <b>KG</b> (Kilogram).</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>"                 +
      "<td>Octopus Weight</td>"          +
      "<td>The default value for the octopus weight unit in <b>LB</b> (Pound) or <b>KG</b> (Kilogram).</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>"                 +
      "<td>Soak Time</td>"               +
      "<td>The default value for the soak time in hours.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>"                 +
      "<td>Depth Minimum</td>"           +
      "<td>The default value for the minimum depth of the set in fathoms.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>"                 +
      "<td>Depth Maximum</td>"           +
      "<td>The default value for the maximum depth of the set in fathoms.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>"                 +
      "<td>Traps per String</td>"        +
      "<td>The default for the number of traps pulled per string.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>"                 +
      "<td>Tunnel 1, 2 and 3</td>"       +
      "<td>The default for the number of tunnels for the trap type.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>"                 +
      "<td>Traps 1, 2 and 3</td>"        +
      "<td>The default for the number of traps for the trap type.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>"                 +
      "<td>Trap Type 1, 2 and 3</td>"    +
      "<td>The default for the trap type. Use the Trap Type Table in the Setting page to determine type.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>"             +
      "<td>Setting</td>" +
      "<td>Time Zone</td>" +
      "<td>The time zone used, the default is 'Pacific Standard Time'.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Setting</td>" +
      "<td>Lat/Long Format</td>" +
      "<td>Latitude and longitude display format:" +
      "<UL>" +
      "<LI>Degrees - dd.ddddddd" +
      "<LI>Degrees Minutes (default) - dd mm.mmm." +
      "<LI>Degrees Minutes Seconds - dd mm ss.s" +
      "</UL>" +
      "</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>Status Button</td>" +
      "<td>Click the button to get current satellite unit status: power, GPS, and satellite state.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>External Power</td>" +
      "<td>On or Off.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>GPS</td>" +
      "<td>Ok, Acquiring or No Fix.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>Satellite</td>" +
      "<td>Ok, Transmitting, or No coverage.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>GPS Postion Button</td>" +
      "<td>Click the button to get the satellite unit current GPS location.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>GPS UTC Date</td>" +
      "<td>The GPS date in UTC time zone.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>GPS Latitude</td>" +
      "<td>The GPS latitude position.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>GPS Longitude</td>" +
      "<td>The GPS longitude position.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>GPS Satellites</td>" +
      "<td>The number of GPS satellites acquired.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>GPS Sub-area</td>" +
      "<td>The sub-area for this GPS location.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>Sample</td>" +
      "<td>Used by the prawn observer to send a position of where the sample was taken.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>Authorization Code</td>" +
      "<td>Entered by the prawn observer.</td>" +
      "<td>" + Convert.ToString(true) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>Sample UTC Date</td>" +
      "<td>The sample GPS UTC date.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>Sample Latitude</td>" +
      "<td>The sample GPS latitude position.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>Sample Longitude</td>" +
      "<td>The sample GPS longitude position.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "<tr>" +
      "<td>Satellite</td>" +
      "<td>Sample Sub-area</td>" +
      "<td>The sub-area of the sample location.</td>" +
      "<td>" + Convert.ToString(false) + "</td>" +
      "</tr>" +
      "</table>";
    // Assigning DocumentText replaces whatever the browser showed with this string, so calling the
    // method again simply redraws the same help.
    tabPageHelpWebBrowser.DocumentText      = html;
  }

  /// <summary>
  /// Shows the notice for the date the user picks. The value passed to GetNotice is the notice_id
  /// column bound as ValueMember in tabPageNotice_Display. The handler also runs while the combo
  /// box is being rebound, which is why it checks the Text first.
  /// </summary>
  private void tabPageNotice_ComboBoxDate_SelectedIndexChanged (object sender, EventArgs e) {
    // While DataSource is set but DisplayMember is not yet set, a bound combo box shows each row's
    // type name and SelectedValue is the row object itself. Casting that to int would throw, so
    // those interim events are skipped.
    if (!tabPageNotice_comboBoxDate.Text.Contains ("System.Data.DataRowView")) {
      // DetectUrls is turned off before Text is assigned, so link-like text in a notice stays
      // plain text instead of becoming a clickable link.
      tabPgaeNotice_textNotice.DetectUrls  = false;
      tabPgaeNotice_textNotice.Text        = jotDbNotice.GetNotice ((int) tabPageNotice_comboBoxDate.SelectedValue);
    }
  }

  /// <summary>
  /// Lets the notice page be refreshed from any thread. Off the UI thread, Invoke runs
  /// tabPageNotice_Display on the UI thread and waits for it to finish. On the UI thread it is
  /// called directly.
  /// </summary>
  private void tabPageNotice_DisplayCallBack () {
    if (this.tabPageNotice.InvokeRequired) {
      // The delegate takes no arguments, so Invoke gets an empty argument array.
      SetControlCallbackTagPageNotice d = new SetControlCallbackTagPageNotice (tabPageNotice_Display);
      this.Invoke (d, new object[] {});
    } else {
      tabPageNotice_Display ();
    }
  }

  /// <summary>
  /// Reloads the whole notice page from jotDbNotice: the disclaimer, the list of notice dates and
  /// the text of the first listed notice. It must run on the UI thread, so other code reaches it
  /// through tabPageNotice_DisplayCallBack.
  /// </summary>
  private void tabPageNotice_Display () {
    // The wait cursor covers the database reads below and is set back to the default at the end of
    // the method.
    FormMain_CursorWaitCallBack ();
    // Caps the disclaimer label at 680 pixels wide; a height of 0 leaves the height unconstrained.
    tabPageNotice_labelDisclaimer.MaximumSize = new Size (680, 0);
    tabPageNotice_labelDisclaimer.Text        = jotDbNotice.GetDisclaimer ();
    // Binding the list first and the member names after it is the order that raises the interim
    // DataRowView events guarded against in tabPageNotice_ComboBoxDate_SelectedIndexChanged. After
    // binding, each item shows notice_date and carries notice_id as its value.
    tabPageNotice_comboBoxDate.DataSource     = jotDbNotice.GetDates ();
    tabPageNotice_comboBoxDate.DisplayMember  = "notice_date";
    tabPageNotice_comboBoxDate.ValueMember    = "notice_id";
    // With no stored notices the list is empty, so the text box is cleared instead of showing a
    // notice that was just removed.
    if (tabPageNotice_comboBoxDate.Items.Count > 0) {
      // Binding may already have left index 0 selected, in which case no change event fires. The
      // notice is therefore loaded explicitly on the next lines rather than relying on
      // SelectedIndexChanged.
      tabPageNotice_comboBoxDate.SelectedIndex  = 0;
      tabPgaeNotice_textNotice.DetectUrls       = false;
      tabPgaeNotice_textNotice.Text             = jotDbNotice.GetNotice ((int) tabPageNotice_comboBoxDate.SelectedValue);
    } else {
      tabPgaeNotice_textNotice.Text             = "";
    }
    FormMain_CursorDefaultCallBack ();
  }

  /// <summary>
  /// Runs each time the Notice tab becomes active. tabPageEntered is shared with the Satellite and
  /// Setup Enter handlers.
  /// </summary>
  private void tabPageNotice_Enter (object sender, EventArgs e) {
    // A repeat Enter without a Leave in between returns early, so the database is read only once
    // per visit. tabPage_Leave sets tabPageEntered to null, which allows the next visit to reload.
    if (tabPageEntered == tabPageNotice) return;
    tabPageEntered = tabPageNotice;
    tabPageNotice_DisplayCallBack ();
  }

  /// <summary>
  /// Asks the satellite unit for notices and shows a checking message in the status bar. The cursor
  /// goes back to the default as soon as the request is sent; nothing here waits for a reply or
  /// refreshes the notice list.
  /// </summary>
  private void tabPageNotice_buttonGet_Click (object sender, EventArgs e) {
    FormMain_CursorWaitCallBack ();
    menuStatus_SetTextCallback (MSG_NOTICE_CHECKING);
    // iTrac is null when no satellite unit object exists. In that case only the status message and
    // the cursor change.
    if (iTrac != null) {
      iTrac.RequestNotices ();
    }
    FormMain_CursorDefaultCallBack ();
  }

  /// <summary>
  /// Deletes the notice whose date is selected, once the user confirms.
  /// </summary>
  private void tabPageNotice_buttonRemove_Click (object sender, EventArgs e) {
    // SelectedIndex is -1 when nothing is selected, for example when the list is empty. That case
    // only shows a status message.
    if (tabPageNotice_comboBoxDate.SelectedIndex > -1) {
      // The confirmation text is COMFIRM_DELETE_NOTICE with the shown date filled into its {0}
      // slot. If the user answers no, nothing is changed and no message is shown.
      if (isConfirm (string.Format (COMFIRM_DELETE_NOTICE, tabPageNotice_comboBoxDate.Text))) {
        FormMain_CursorWaitCallBack ();
        // Deletes by notice_id rather than by date text, so two notices showing the same date
        // cannot be confused.
        jotDbNotice.DeleteNoticeId ((int) tabPageNotice_comboBoxDate.SelectedValue);
        // Rebinds the list after the delete, so the removed date disappears and the first
        // remaining notice, if any, is shown.
        tabPageNotice_DisplayCallBack ();
        menuStatus_SetTextCallback (MSG_NOTICE_REMOVE);
        FormMain_CursorDefaultCallBack ();
      }
    } else {
      menuStatus_SetTextCallback (MSG_NOTICE_REMOVE_NONE);
    }
  }

  /// <summary>
  /// Handles the status button in gridSatellite. It clears the power, GPS and satellite fields,
  /// asks the unit for its LED status, then resets the Set/Haul state of the form. The new status
  /// values arrive later through iTrac_LedStatusReceived.
  /// </summary>
  private void tabPageSatellite_ButtonConnectClick (JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs) {
    FormMain_CursorWaitCallBack ();
    menuStatus_SetTextCallback (MSG_SATELLITE_STATUS_GET);
    // The three status fields are blanked first, so a value left on screen cannot be mistaken for
    // the reply to this request.
    tabPageSatellite_DisplayCallBack (SATELLITE_STATUS_POWER, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_STATUS_GPS, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_STATUS, "");
    if (iTrac != null) {
      // Removing the handler before adding it leaves exactly one subscription. Otherwise each
      // click would add another copy and one reply would run the handler several times. Removing a
      // handler that was never added does nothing.
      iTrac.LedStatusReceived -= new JotItrac.LedStatusReceivedEventHandler (iTrac_LedStatusReceived);
      iTrac.LedStatusReceived += new JotItrac.LedStatusReceivedEventHandler (iTrac_LedStatusReceived);
      iTrac.RequestLedStatus ();
    }
    // The catch page is refreshed along with the status request.
    tabPageCatch_DisplayCallBack ();
    // Resetting stringGpsRetrieve to None means no Set or Haul string is waiting for a GPS
    // position, and both string buttons are enabled again.
    stringGpsRetrieve = FormMain.StringType.None;
    buttonSetString_EnableCallback (true);
    buttonHaulString_EnableCallback (true);
    // Calls SetLedOn on the external Set/Haul switch. The help page describes both LEDs on as the
    // switch being ready.
    setHaulSwitch.SetLedOn ();
  }

  /// <summary>
  /// Handles the GPS position button. It blanks the date, latitude, longitude, satellite count,
  /// sub-area and geofence fields, then requests a fix. The fix is handled by
  /// iTrac_GpsReceivedStatus.
  /// </summary>
  private void tabPageSatellite_ButtonGpsClick (JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs) {
    FormMain_CursorWaitCallBack ();
    menuStatus_SetTextCallback (MSG_SATELLITE_GPS_GET);
    tabPageSatellite_DisplayCallBack (SATELLITE_GPS_DATE, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_GPS_LATITUDE, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_GPS_LONGITUDE, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_GPS_SATELLITE_COUNT, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_GPS_SUB_AREA, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_GPS_GEOFENCE, "");
    if (iTrac != null) {
      // The remove-then-add keeps a single iTrac_GpsReceivedStatus subscription. It does not touch
      // iTrac_GpsReceivedSample, which the sample button attaches to the same GpsReceived event.
      iTrac.GpsReceived -= new JotItrac.GpsReceivedEventHandler (iTrac_GpsReceivedStatus);
      iTrac.GpsReceived += new JotItrac.GpsReceivedEventHandler (iTrac_GpsReceivedStatus);
      iTrac.RequestGps ();
    }
  }

  /// <summary>
  /// Handles the sample button used by the prawn observer. It blanks the sample fields and checks
  /// the authorization code typed into the grid. Only when the code matches does it request a GPS
  /// fix, which iTrac_GpsReceivedSample receives.
  /// </summary>
  private void tabPageSatellite_ButtonSendSampleClick (JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs) {
    FormMain_CursorWaitCallBack ();
    menuStatus_SetTextCallback ("");
    tabPageSatellite_DisplayCallBack (SATELLITE_SAMPLE_DATE, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_SAMPLE_LATITUDE, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_SAMPLE_LONGITUDE, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_SAMPLE_SUB_AREA, "");
    // The code is read as text from gridSatellite; an empty entry leads to the required-code
    // message at the end of the method.
    string authorizationCode = gridSatellite.GetValue (SATELLITE_SAMPLE_AUTHORIZATION);
    if (authorizationCode.Length > 0) {
      // The expected code is the local time as two-digit hour on the 12-hour clock followed by
      // two-digit minutes. At 14:07 it is "02" + "07" = "0207", and at 09:45 it is "0945", so a
      // code only matches during the minute it names.
      if (authorizationCode == string.Format ("{0}{1}", DateTime.Now.ToString ("hh"), (DateTime.Now.ToString ("mm")))) {
        // The accepted code is cleared from the grid before the request is sent.
        tabPageSatellite_DisplayCallBack (SATELLITE_SAMPLE_AUTHORIZATION, "");
        menuStatus_SetTextCallback (MSG_SATELLITE_GPS_GET);
        if (iTrac != null) {
          // As with the other buttons, remove-then-add keeps one sample handler subscribed however
          // often the button is pressed.
          iTrac.GpsReceived -= new JotItrac.GpsReceivedEventHandler (iTrac_GpsReceivedSample);
          iTrac.GpsReceived += new JotItrac.GpsReceivedEventHandler (iTrac_GpsReceivedSample);
          iTrac.RequestGps ();
        }
      } else {
        // On a wrong code the wait cursor is restored here, because no GPS request follows.
        menuStatus_SetTextCallback (MSG_SATELLITE_SAMPLE_INVALID);
        FormMain_CursorDefaultCallBack ();
      }
    } else {
      // On an empty code the cursor is restored here too, for the same reason.
      menuStatus_SetTextCallback (MSG_SATELLITE_SAMPLE_REQUIRED);
      FormMain_CursorDefaultCallBack ();
    }
  }

  /// <summary>
  /// Handles the firmware button. It blanks the internal, major, minor and model fields and asks
  /// the unit for its firmware parameters. These are handled by iTrac_ParameterFirmwareReceived.
  /// </summary>
  private void tabPageSatellite_ButtonFirmwareVersionClick (JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs) {
    FormMain_CursorWaitCallBack ();
    menuStatus_SetTextCallback (MSG_SATELLITE_FIRMWARE_VERSION);
    tabPageSatellite_DisplayCallBack (SATELLITE_VERSION_INTERNAL, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_VERSION_MAJOR, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_VERSION_MINOR, "");
    tabPageSatellite_DisplayCallBack (SATELLITE_VERSION_MODEL, "");
    if (iTrac != null) {
      // Remove-then-add keeps a single firmware handler, as with the status and GPS buttons.
      iTrac.ParameterFirmwareReceived -= new JotItrac.ParameterFirmwareReceivedEventHandler (iTrac_ParameterFirmwareReceived);
      iTrac.ParameterFirmwareReceived += new JotItrac.ParameterFirmwareReceivedEventHandler (iTrac_ParameterFirmwareReceived);
      iTrac.RequestParameterFirmware ();
    }
  }

  /// <summary>
  /// Writes one satellite grid field from any thread. The reply handlers subscribed above are a
  /// likely caller when iTrac raises its events.
  /// </summary>
  private void tabPageSatellite_DisplayCallBack (string aField, string aValue) {
    // buttonSetString lives on the same form as gridSatellite, so its InvokeRequired gives the
    // same answer the grid would.
    if (this.buttonSetString.InvokeRequired) {
      SetControlCallbackDataGridSatellite d = new SetControlCallbackDataGridSatellite (tabPageSatellite_Display);
      // The field name and value are passed as the two Invoke arguments, in the order
      // tabPageSatellite_Display takes them.
      this.Invoke (d, new object[] {aField, aValue});
    } else {
      tabPageSatellite_Display (aField, aValue);
    }
  }

  /// <summary>
  /// Stores the value in the named grid field and then re-fits the columns to the new text.
  /// Clearing a field with "" goes through the same path.
  /// </summary>
  private void tabPageSatellite_Display (string aField, string aValue) {
    gridSatellite.SetValue (aField, aValue);
    gridSatellite.ResizeColumns ();
  }

  /// <summary>
  /// Reloads the satellite grid once per visit, under the same tabPageEntered rule as the Notice
  /// tab.
  /// </summary>
  private void tabPageSatellite_Enter (object sender, EventArgs e) {
    if (tabPageEntered == tabPageSatellite) return;
    tabPageEntered = tabPageSatellite;
    FormMain_CursorWaitCallBack ();
    // The time zone and lat/long format are read from the stored defaults on every visit, so a
    // change made on the Setting page shows here on the next visit. Display runs after both
    // setters in this chain.
    gridSatellite.SetTimeZoneId     (jotDbLogDefault.Get ("default_time_zone"))
                 .SetLatLongFormat  (jotDbLogDefault.Get ("default_lat_long_format"))
                 .Display           ();
    FormMain_CursorDefaultCallBack ();
  }

  /// <summary>
  /// Redraws the defaults grid once per visit, under the same tabPageEntered rule.
  /// </summary>
  private void tabPageSetup_Enter (object sender, EventArgs e) {
    if (tabPageEntered == tabPageSetup) return;
    tabPageEntered = tabPageSetup;
    FormMain_CursorWaitCallBack ();
    gridDefault.Display ();
    FormMain_CursorDefaultCallBack ();
  }

  /// <summary>
  /// Clearing tabPageEntered on leaving lets the next Enter of any of these pages load fresh data.
  /// </summary>
  private void tabPage_Leave (object sender, EventArgs e) {
    tabPageEntered = null;
  }

  /// <summary>
  /// Sets the window title from any thread. Off the UI thread, Invoke runs title_SetText on the UI
  /// thread and waits for it.
  /// </summary>
  private void title_SetTextCallBack (string aMessage) {
    if (this.InvokeRequired) {
      SetControlCallbackText d = new SetControlCallbackText (title_SetText);
      this.Invoke (d, new object[] { aMessage });
    } else {
      title_SetText (aMessage);
    }
  }

  private void title_SetText (string aMessage) {
    this.Text  = aMessage;
  }

  /// <summary>
  /// Passes a message raised by a log grid command straight to the status bar.
  /// </summary>
  private void gridLog_CmdMessage (JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs) {
    menuStatus_SetTextCallback (aCmdEventArgs.message);
  }

  /// <summary>
  /// Runs when a Set string is dropped onto a Haul string. It links the two by their ids and shows
  /// the returned text in the status bar. The help page says the soak time is recalculated on
  /// assignment.
  /// </summary>
  private void gridHaul_CmdAssignSet (JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs) {
    // jotDbLogSet and jotDbLogDefault are passed by ref, so AssignSetString can read them and can
    // also replace the form's own references.
    string message = jotDbLogHaul.AssignSetString (aCmdEventArgs.assignSet.setId, aCmdEventArgs.assignSet.haulId, ref jotDbLogSet, ref jotDbLogDefault);
    menuStatus_SetTextCallback (message);
    // The catch page is redrawn afterwards to show the updated log.
    tabPageCatch_DisplayCallBack ();
  }
}
}
