<?xml version="1.0" encoding="utf-8"?>
<!--
  Upgrades legacy (1.3.3) documents:
  - an IndicatorTerms.xml term dictionary (IndicatorTerms/MIR/Term) becomes an iocterms list;
  - an old indicator, either a resource file (/resource with uid and definition) or an IOC database
    SignatureItem, becomes an ioc element; a resource holding a current ioc gives that ioc unchanged.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns="http://schemas.quarizo.com/2010/ioc"
                xmlns:ioc="http://schemas.quarizo.com/2010/ioc"
                exclude-result-prefixes="ioc">
  <xsl:output method="xml" indent="yes" encoding="utf-8" />

  <!-- The upgrade time, passed by the terms command -->
  <xsl:param name="currentDate" />

  <xsl:template match="/">
    <xsl:apply-templates select="*" />
  </xsl:template>

  <xsl:template match="IndicatorTerms">
    <ioctermlist>
      <xsl:if test="$currentDate">
        <xsl:attribute name="last-modified"><xsl:value-of select="$currentDate" /></xsl:attribute>
      </xsl:if>
      <xsl:if test="@version">
        <xsl:attribute name="description">IndicatorTerms <xsl:value-of select="@version" /></xsl:attribute>
      </xsl:if>
      <xsl:for-each select="MIR/Term">
        <iocterm text="{normalize-space(.)}" title="{@title}" display-type="{@type}" term-source="{@context}">
          <xsl:attribute name="data-type">
            <xsl:choose>
              <xsl:when test="@type = 'int'">xs:int</xsl:when>
              <xsl:when test="@type = 'date'">xs:dateTime</xsl:when>
              <xsl:otherwise>xs:string</xsl:otherwise>
            </xsl:choose>
          </xsl:attribute>
        </iocterm>
      </xsl:for-each>
    </ioctermlist>
  </xsl:template>

  <!-- A resource that already holds a current ioc (a controller's feed entry) is written as that ioc -->
  <xsl:template match="resource[ioc:ioc]">
    <xsl:copy-of select="ioc:ioc" />
  </xsl:template>

  <xsl:template match="resource | SignatureItem">
    <ioc id="{normalize-space(@uid | uid)}">
      <xsl:if test="@updated">
        <xsl:attribute name="last-modified"><xsl:value-of select="@updated" /></xsl:attribute>
      </xsl:if>
      <xsl:if test="@name">
        <short_description><xsl:value-of select="@name" /></short_description>
      </xsl:if>
      <xsl:if test="description">
        <description><xsl:value-of select="description" /></description>
      </xsl:if>
      <xsl:if test="keywords">
        <keywords><xsl:value-of select="keywords" /></keywords>
      </xsl:if>
      <xsl:if test="@author">
        <authored_by><xsl:value-of select="@author" /></authored_by>
      </xsl:if>
      <xsl:if test="@created">
        <authored_date><xsl:value-of select="@created" /></authored_date>
      </xsl:if>
      <links>
        <xsl:for-each select="related/link">
          <link>
            <xsl:copy-of select="@rel | @title | @type | @href" />
            <xsl:value-of select="." />
          </link>
        </xsl:for-each>
        <xsl:for-each select="GroupList/GroupItem">
          <link rel="group"><xsl:value-of select="." /></link>
        </xsl:for-each>
      </links>
      <definition>
        <xsl:apply-templates select="definition/*" mode="definition" />
      </definition>
    </ioc>
  </xsl:template>

  <!-- The definition tree keeps its element names and attributes, moved into the ioc namespace -->
  <xsl:template match="*" mode="definition">
    <xsl:element name="{local-name()}" namespace="http://schemas.quarizo.com/2010/ioc">
      <xsl:copy-of select="@*" />
      <xsl:apply-templates mode="definition" />
    </xsl:element>
  </xsl:template>
</xsl:stylesheet>
