/*
 * Application exception that writes itself to the error log as soon as it is constructed, whether
 * or not it is ever thrown.
 */
using System;

using App.Contacts2;

namespace App.Storage
{
 public class DeviceException : System.ApplicationException
 {
 public DeviceException()
 {
 // ToString includes the type name, the message and any inner exception, so every constructor logs
 // the full text.
 Log.LogError(this.ToString());
 }

 public DeviceException(string message) : base(message)
 {
 Log.LogError(this.ToString());
 }

 public DeviceException(string message, Exception inner)
 : base(message, inner)
 {
 Log.LogError(this.ToString());
 }
 }
}
