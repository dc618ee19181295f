<?xml version="1.0" encoding="utf-8"?>
<!-- Template data schema: an XML schema of the data an operational template admits, an element for each node with its occurrences, the data elements typed by their data values. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:o="http://schemas.openehr.org/v1" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"
    xmlns:xs="http://www.w3.org/2001/XMLSchema"
    exclude-result-prefixes="o xsi">
  <xsl:output method="xml" indent="yes" encoding="utf-8"/>
  <xsl:param name="defaultTerritoryCode"/>
  <xsl:param name="templateFileId"/>

  <xsl:template match="/o:template">
    <xs:schema elementFormDefault="qualified">
      <xs:annotation><xs:documentation><xsl:value-of select="o:concept"/></xs:documentation></xs:annotation>
      <xsl:apply-templates select="o:definition" mode="node"/>
    </xs:schema>
  </xsl:template>

  <xsl:template match="o:definition|o:children" mode="node">
    <xsl:param name="path"/>
    <xsl:variable name="here">
      <xsl:if test="not(self::o:definition)">
        <xsl:call-template name="childPath"><xsl:with-param name="path" select="$path"/></xsl:call-template>
      </xsl:if>
    </xsl:variable>
    <xsl:variable name="name"><xsl:call-template name="name"/></xsl:variable>
    <xsl:choose>
      <xsl:when test="o:archetype_id or string(o:node_id) != ''">
        <xs:element>
          <xsl:attribute name="name">
            <xsl:call-template name="identifier">
              <xsl:with-param name="name">
                <xsl:choose>
                  <xsl:when test="self::o:definition"><xsl:value-of select="/o:template/o:concept"/></xsl:when>
                  <xsl:otherwise><xsl:value-of select="$name"/></xsl:otherwise>
                </xsl:choose>
              </xsl:with-param>
            </xsl:call-template>
          </xsl:attribute>
          <xsl:if test="not(self::o:definition)">
            <xsl:attribute name="minOccurs"><xsl:value-of select="o:occurrences/o:lower"/></xsl:attribute>
            <xsl:attribute name="maxOccurs"><xsl:choose><xsl:when test="o:occurrences/o:upper_unbounded='true'">unbounded</xsl:when><xsl:otherwise><xsl:value-of select="o:occurrences/o:upper"/></xsl:otherwise></xsl:choose></xsl:attribute>
          </xsl:if>
          <xsl:choose>
            <xsl:when test="o:rm_type_name = 'ELEMENT'">
              <xsl:apply-templates select="o:attributes[o:rm_attribute_name='value']/o:children[1]" mode="value"/>
            </xsl:when>
            <xsl:otherwise>
              <xs:complexType>
                <xs:sequence>
                <xsl:apply-templates select="o:attributes[o:rm_attribute_name != 'name']/o:children" mode="node">
                  <xsl:with-param name="path" select="$here"/>
                </xsl:apply-templates>
                </xs:sequence>
                <xsl:if test="self::o:definition">
                  <xs:attribute name="template_id" type="xs:string" fixed="{/o:template/o:template_id/o:value}"/>
                  <xsl:if test="$defaultTerritoryCode != ''">
                    <xs:attribute name="territory" type="xs:string" default="{$defaultTerritoryCode}"/>
                  </xsl:if>
                </xsl:if>
              </xs:complexType>
            </xsl:otherwise>
          </xsl:choose>
        </xs:element>
      </xsl:when>
      <xsl:otherwise>
        <xsl:apply-templates select="o:attributes[o:rm_attribute_name != 'name']/o:children" mode="node">
          <xsl:with-param name="path" select="$here"/>
        </xsl:apply-templates>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- A quantity: its magnitude and one of its units. -->
  <xsl:template match="o:children[o:rm_type_name='DV_QUANTITY']" mode="value">
    <xs:complexType>
      <xs:sequence>
        <xs:element name="magnitude" type="xs:decimal"/>
        <xs:element name="units">
          <xs:simpleType>
            <xs:restriction base="xs:string">
              <xsl:for-each select="o:list/o:units"><xs:enumeration value="{.}"/></xsl:for-each>
            </xs:restriction>
          </xs:simpleType>
        </xs:element>
      </xs:sequence>
    </xs:complexType>
  </xsl:template>

  <!-- A text: one of its listed values, when it lists any. -->
  <xsl:template match="o:children[o:rm_type_name='DV_TEXT']" mode="value">
    <xs:simpleType>
      <xs:restriction base="xs:string">
        <xsl:for-each select="o:attributes[o:rm_attribute_name='value']/o:children/o:item/o:list"><xs:enumeration value="{.}"/></xsl:for-each>
      </xs:restriction>
    </xs:simpleType>
  </xsl:template>

  <!-- A coded text or an ordinal: one of its codes. -->
  <xsl:template match="o:children[o:rm_type_name='DV_CODED_TEXT' or o:rm_type_name='DV_ORDINAL']" mode="value">
    <xs:simpleType>
      <xs:restriction base="xs:string">
        <xsl:for-each select="o:attributes[o:rm_attribute_name='defining_code']/o:children/o:code_list | o:list/o:symbol/o:defining_code/o:code_string"><xs:enumeration value="{.}"/></xsl:for-each>
      </xs:restriction>
    </xs:simpleType>
  </xsl:template>

  <xsl:template match="o:children[o:rm_type_name='DV_COUNT']" mode="value">
    <xsl:attribute name="type">xs:integer</xsl:attribute>
  </xsl:template>

  <xsl:template match="o:children[o:rm_type_name='DV_BOOLEAN']" mode="value">
    <xsl:attribute name="type">xs:boolean</xsl:attribute>
  </xsl:template>

  <xsl:template match="o:children[o:rm_type_name='DV_DATE_TIME']" mode="value">
    <xsl:attribute name="type">xs:dateTime</xsl:attribute>
  </xsl:template>

  <xsl:template match="o:children[o:rm_type_name='DV_DATE']" mode="value">
    <xsl:attribute name="type">xs:date</xsl:attribute>
  </xsl:template>

  <xsl:template match="o:children" mode="value">
    <xsl:attribute name="type">xs:string</xsl:attribute>
  </xsl:template>
  <!-- The node's name: its fixed name in the template, else the text of its code in the nearest
       archetype's term definitions. -->
  <xsl:template name="name">
    <xsl:variable name="fixed" select="o:attributes[o:rm_attribute_name='name']/o:children/o:attributes[o:rm_attribute_name='value']/o:children/o:item/o:list[1]"/>
    <xsl:choose>
      <xsl:when test="$fixed"><xsl:value-of select="$fixed"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="ancestor-or-self::*[o:archetype_id][1]/o:term_definitions[@code=current()/o:node_id]/o:items[@id='text']"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template name="occurrences">
    <xsl:value-of select="o:occurrences/o:lower"/>
    <xsl:text>..</xsl:text>
    <xsl:choose>
      <xsl:when test="o:occurrences/o:upper_unbounded='true'">*</xsl:when>
      <xsl:otherwise><xsl:value-of select="o:occurrences/o:upper"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- The path of a child of the node at $path: its attribute and its archetype id or node id. -->
  <xsl:template name="childPath">
    <xsl:param name="path"/>
    <xsl:value-of select="concat($path, '/', ../o:rm_attribute_name)"/>
    <xsl:choose>
      <xsl:when test="o:archetype_id"><xsl:value-of select="concat('[', o:archetype_id/o:value, ']')"/></xsl:when>
      <xsl:when test="string(o:node_id) != ''"><xsl:value-of select="concat('[', o:node_id, ']')"/></xsl:when>
    </xsl:choose>
  </xsl:template>

  <!-- An element's data types, each with its constraint: units and magnitudes, ordinals, codes
       and texts. -->
  <xsl:template name="constraint">
    <xsl:for-each select="o:attributes[o:rm_attribute_name='value']/o:children">
      <xsl:if test="position() &gt; 1"> | </xsl:if>
      <xsl:value-of select="o:rm_type_name"/>
      <xsl:for-each select="o:list[o:units]">
        <xsl:value-of select="concat(' ', o:units)"/>
        <xsl:if test="o:magnitude">
          <xsl:value-of select="concat(' ', o:magnitude/o:lower, '..')"/>
          <xsl:choose>
            <xsl:when test="o:magnitude/o:upper_unbounded='true'">*</xsl:when>
            <xsl:otherwise><xsl:value-of select="o:magnitude/o:upper"/></xsl:otherwise>
          </xsl:choose>
        </xsl:if>
      </xsl:for-each>
      <xsl:for-each select="o:list[o:symbol]">
        <xsl:value-of select="concat(' ', o:value, '|')"/>
        <xsl:call-template name="term"><xsl:with-param name="code" select="o:symbol/o:defining_code/o:code_string"/></xsl:call-template>
      </xsl:for-each>
      <xsl:for-each select="o:attributes[o:rm_attribute_name='defining_code']/o:children/o:code_list">
        <xsl:text> </xsl:text>
        <xsl:call-template name="term"><xsl:with-param name="code" select="."/></xsl:call-template>
      </xsl:for-each>
      <xsl:for-each select="o:attributes[o:rm_attribute_name='value']/o:children/o:item/o:list">
        <xsl:value-of select="concat(' &quot;', ., '&quot;')"/>
      </xsl:for-each>
    </xsl:for-each>
  </xsl:template>

  <xsl:template name="term">
    <xsl:param name="code"/>
    <xsl:variable name="text" select="ancestor::*[o:archetype_id][1]/o:term_definitions[@code=$code]/o:items[@id='text']"/>
    <xsl:choose>
      <xsl:when test="$text"><xsl:value-of select="$text"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="$code"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- The name as an identifier: letters, digits and underscores, spaces and dashes made
       underscores, a leading digit behind an underscore. -->
  <xsl:template name="identifier">
    <xsl:param name="name"/>
    <xsl:variable name="spaced" select="translate($name, ' -', '__')"/>
    <xsl:variable name="plain" select="translate($spaced, translate($spaced, 'ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789_', ''), '')"/>
    <xsl:if test="contains('0123456789', substring($plain, 1, 1))">_</xsl:if>
    <xsl:value-of select="$plain"/>
  </xsl:template>
</xsl:stylesheet>
