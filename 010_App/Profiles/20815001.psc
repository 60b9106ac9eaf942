<?xml version="1.0" encoding="utf-8"?>
<connection-profile xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xsi:type="connection-profile-umts-edge-gprs">
  <name>Standin Telecom Internet</name>
  <country-network-code>208</country-network-code>
  <operator-network-code>15</operator-network-code>
  <phone-number>*99#</phone-number>
  <access-point-name>internet.standin</access-point-name>
</connection-profile>
