<?xml version="1.0" encoding="utf-8"?>
<connection-profile xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xsi:type="connection-profile-umts-edge-gprs">
  <name>Test Telecom Web</name>
  <country-network-code>001</country-network-code>
  <operator-network-code>02</operator-network-code>
  <phone-number>*99#</phone-number>
  <access-point-name>web.test</access-point-name>
</connection-profile>
