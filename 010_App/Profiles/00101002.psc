<?xml version="1.0" encoding="utf-8"?>
<connection-profile xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xsi:type="connection-profile-gsm">
  <name>Test Mobile Dial-up</name>
  <country-network-code>001</country-network-code>
  <operator-network-code>01</operator-network-code>
  <phone-number>+0011234567</phone-number>
</connection-profile>
