<?xml version="1.0" encoding="utf-8"?>
<connection-profile xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xsi:type="connection-profile-umts-edge-gprs">
  <name>Private Net Data</name>
  <country-network-code>999</country-network-code>
  <operator-network-code>01</operator-network-code>
  <phone-number>*99***1#</phone-number>
  <access-point-name>data.private</access-point-name>
</connection-profile>
