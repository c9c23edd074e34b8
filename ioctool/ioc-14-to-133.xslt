<?xml version="1.0" encoding="utf-8"?>
<!--
  Downgrades an ioc (bare or inside a resource) to a legacy (1.3.3) IOC database SignatureItem,
  the reverse of ioc-133-to-14.xslt. Signatures and parameters are dropped.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:mioc="http://schemas.quarizo.com/2010/ioc"
                exclude-result-prefixes="mioc">
  <xsl:output method="xml" indent="yes" encoding="utf-8" />

  <xsl:template match="/">
    <xsl:apply-templates select="(/mioc:ioc | /resource/mioc:ioc)[1]" />
  </xsl:template>

  <xsl:template match="mioc:ioc">
    <SignatureItem uid="{@id}">
      <xsl:if test="mioc:short_description">
        <xsl:attribute name="name"><xsl:value-of select="mioc:short_description" /></xsl:attribute>
      </xsl:if>
      <xsl:if test="mioc:authored_by">
        <xsl:attribute name="author"><xsl:value-of select="mioc:authored_by" /></xsl:attribute>
      </xsl:if>
      <xsl:if test="normalize-space(mioc:authored_date)">
        <xsl:attribute name="created"><xsl:value-of select="mioc:authored_date" /></xsl:attribute>
      </xsl:if>
      <xsl:if test="@last-modified">
        <xsl:attribute name="updated"><xsl:value-of select="@last-modified" /></xsl:attribute>
      </xsl:if>
      <xsl:if test="mioc:description">
        <description><xsl:value-of select="mioc:description" /></description>
      </xsl:if>
      <xsl:if test="mioc:keywords">
        <keywords><xsl:value-of select="mioc:keywords" /></keywords>
      </xsl:if>
      <related>
        <xsl:for-each select="mioc:links/mioc:link[not(@rel = 'group')]">
          <link>
            <xsl:copy-of select="@*" />
            <xsl:value-of select="." />
          </link>
        </xsl:for-each>
      </related>
      <definition>
        <xsl:apply-templates select="mioc:definition/mioc:Indicator" mode="definition" />
      </definition>
      <GroupList>
        <xsl:for-each select="mioc:links/mioc:link[@rel = 'group']">
          <GroupItem><xsl:value-of select="." /></GroupItem>
        </xsl:for-each>
      </GroupList>
    </SignatureItem>
  </xsl:template>

  <!-- The definition tree leaves the ioc namespace; elements of other namespaces are dropped -->
  <xsl:template match="mioc:*" mode="definition">
    <xsl:element name="{local-name()}">
      <xsl:copy-of select="@*" />
      <xsl:apply-templates mode="definition" />
    </xsl:element>
  </xsl:template>

  <xsl:template match="*" mode="definition" />
</xsl:stylesheet>
