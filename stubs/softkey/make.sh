#!/usr/bin/env bash
# Makes the soft key's test certificates once with openssl (run again only to renew them):
#   key/user.pfx      the user's key: one RSA certificate for signing and for encryption (10 years)
#   expiring/user.pfx the same key with a certificate valid for 30 days (the expiry warning)
#   server.pfx        the server's encryption key; server.cer its certificate (PEM) for the plug-ins
# The issuer is a throwaway test CA whose key is not kept. PFX passwords are empty.
set -e
cd "$(dirname "$0")"
t=$(mktemp -d)
org=测试单位; orgId=91110000MA00000001
p12() { openssl pkcs12 -export -passout pass: -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 "$@"; }
openssl req -x509 -newkey rsa:2048 -nodes -keyout $t/ca.key -out $t/ca.cer -days 3650 -utf8 \
    -subj "/C=CN/O=China Financial Certification Authority/CN=Soft Key Test CA"
openssl req -newkey rsa:2048 -nodes -keyout $t/user.key -out $t/user.csr -utf8 -subj "/C=CN/O=$org/CN=张三@$org@$orgId"
printf 'keyUsage=digitalSignature,nonRepudiation,keyEncipherment,dataEncipherment\n2.16.840.1.113732.2=ASN1:UTF8String:%s\n' $orgId > $t/user.ext
mkdir -p key expiring
for d in 3650:key 30:expiring; do
    openssl x509 -req -in $t/user.csr -CA $t/ca.cer -CAkey $t/ca.key -CAcreateserial -days ${d%%:*} -extfile $t/user.ext -out $t/user.cer
    p12 -inkey $t/user.key -in $t/user.cer -out ${d#*:}/user.pfx
done
openssl req -x509 -newkey rsa:2048 -nodes -keyout $t/server.key -out server.cer -days 3650 -utf8 \
    -subj "/C=CN/O=Soft Key Test/CN=Bid Server Encryption" -addext keyUsage=keyEncipherment,dataEncipherment
p12 -inkey $t/server.key -in server.cer -out server.pfx
rm -rf $t
