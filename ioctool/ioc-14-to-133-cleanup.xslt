<?xml version="1.0" encoding="utf-8"?>
<!--
  Cleans a downgraded IOC database: copies everything except the Indicator nodes that hold no
  IndicatorItem leaf at any depth, and the empty related and GroupList lists.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes" />
  <xsl:strip-space elements="*" />

  <xsl:template match="@* | node()">
    <xsl:copy>
      <xsl:apply-templates select="@* | node()" />
    </xsl:copy>
  </xsl:template>

  <xsl:template match="Indicator[not(.//IndicatorItem)]" />

  <xsl:template match="related[not(*)] | GroupList[not(*)]" />
</xsl:stylesheet>
