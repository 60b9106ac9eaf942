<?xml version="1.0" encoding="utf-8"?>
<connection-profile xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xsi:type="connection-profile-umts-edge-gprs">
  <name>Test Mobile Internet</name>
  <country-network-code>001</country-network-code>
  <operator-network-code>01</operator-network-code>
  <phone-number>*99#</phone-number>
  <access-point-name>internet.test</access-point-name>
</connection-profile>
