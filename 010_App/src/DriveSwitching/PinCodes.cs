/*
 * Read-only holder for a PIN, PUK, PIN2 and PUK2, stored as integers and fixed at construction.
 */
namespace DriveSwitching
{
 public class PinCodes
 {
 private int m_Pin;
 private int m_Puk;

 private int m_Pin2;
 private int m_Puk2;

 public int Pin
 {
 get { return m_Pin; }
 }

 public int Puk
 {
 get { return m_Puk; }
 }

 public int Pin2
 {
 get { return m_Pin2; }
 }

 public int Puk2
 {
 get { return m_Puk2; }
 }

 public PinCodes(int pin, int puk, int pin2, int puk2)
 {
 m_Pin = pin;
 m_Puk = puk;
 m_Pin2 = pin2;
 m_Puk2 = puk2;
 }
 }
}
