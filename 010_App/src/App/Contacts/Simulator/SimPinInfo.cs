/*
 * Records which SIM PIN codes are available. A code counts as supported only when both its string
 * is non-null and its size is non-zero.
 */
namespace App.Contacts.Simulator
{
 public class SimPinInfo
 {
 private string pin;
 private int pinSize;
 private string pin2;
 private int pin2Size;

 private string simPhPin;
 private int simPhPinSize;

 public int SimPinSize
 {
 get { return pinSize; }
 }

 public int SimPin2Size
 {
 get { return pin2Size; }
 }

 public bool IsSimPinSupported
 {
 get { return pin != null && pinSize != 0; }
 }

 public bool IsSimPin2Supported
 {
 get { return pin2 != null && pin2Size != 0; }
 }

 public bool IsSimPhPinSupported
 {
 get { return simPhPin != null && simPhPinSize != 0; }
 }

 /// <summary>
 /// The PH-PIN fields are not set here, so they keep their null and zero defaults.
 /// </summary>
 public SimPinInfo(string sim_pin, int sim_pinSize, string sim_pin2, int sim_pin2Size)
 {
 this.pin = sim_pin;
 this.pinSize = sim_pinSize;
 this.pin2 = sim_pin2;
 this.pin2Size = sim_pin2Size;
 }

 /// <summary>
 /// After Reset, all three Is…Supported properties return false and both size properties return 0.
 /// </summary>
 public void Reset()
 {
 this.pin = null;
 this.pinSize = 0;
 this.pin2 = null;
 this.pin2Size = 0;
 this.simPhPin = null;
 this.simPhPinSize = 0;
 }
 }
}
