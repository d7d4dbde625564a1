/*
 * Empty BitConverter class in the UEx namespace, with no members.
 */
using System;

namespace UEx
{
    public class BitConverter
  {
  }
}
